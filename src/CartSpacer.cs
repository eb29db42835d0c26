/*
 * Keeps a train's carts trailing its engine on the same spline. Start puts every cart on the
 * engine's spline. Each frame, Update copies the engine's speed to each cart, then SpaceCars
 * rewrites each cart's distance. Positions are set in order: the engine, then the tender when
 * active, then Carts[0] onward, each measured from the walker set just before it.
 */
using UnityEngine;

public class CartSpacer : MonoBehaviour {

	public TrainController trainController;
	public SplineWalkerDistance[] Carts;

	public float Distance;
	public float InitDistanceOffset;

	public bool Init;

    // Use this for initialization
	void Start () {
		foreach(SplineWalkerDistance c in Carts)
		{
			c.Spline = trainController.SplineCurvy.Spline;
		}
	}
	

	void Update () {
		AdjustSpeed ();
		SpaceCars ();
	}

	/// <summary>
	/// Places c a fixed gap behind t. With t at 200 and max 8.8, c lands at 200 - 8.65 = 191.35,
	/// because the 0.15 shortens every gap.
	/// </summary>
	public void CartDistance(SplineWalkerDistance c, SplineWalkerDistance t, float max)
	{
		c.Distance = t.Distance - (max - 0.15f);
	}

	void AdjustSpeed()
	{
		foreach(SplineWalkerDistance c in Carts)
		{
			c.Speed = trainController.SplineCurvy.Speed;
		}
	}

	void SpaceCars()
	{
		// Once Init is set, spacing stops whenever the engine is below distance 130. Until the
		// engine first reaches 130, spacing runs every frame.
		if(trainController.SplineCurvy.Distance < 130 && Init)
			return;

		if (trainController.SplineCurvy.Distance >= 130) Init = true;

		if(trainController.GetTenderActive())
		{
			Debug.Log("Engine:"+trainController.SelectedEngine);
			CartDistance(trainController.TenderController, trainController.SplineCurvy, 8.8f);
			// The gap after the tender depends on the selected engine, with 4.1 used for any
			// engine not listed.
			float Spacing = Distance;
			if( trainController.SelectedEngine == 24 )
				Spacing = 9.9f;
			else if(trainController.SelectedEngine == 42)
				Spacing = 9.9f;
			else if(trainController.SelectedEngine == 25)
				Spacing = 5.4f;
			else if(trainController.SelectedEngine == 17)
				Spacing = 8.4f;
			else if(trainController.SelectedEngine == 28)
				Spacing = 9.8f;
			else if(trainController.SelectedEngine == 30)
				Spacing = 2f;
			else if (trainController.SelectedEngine == 31)
				Spacing = 11.5f;
			else if (trainController.SelectedEngine == 33)
				Spacing = 5.9f;
			else if (trainController.SelectedEngine == 34)
				Spacing = 5.9f;
			else if (trainController.SelectedEngine == 35)
				Spacing = 5.9f;
			else if (trainController.SelectedEngine == 41)
				Spacing = 8.2f;
			else if (trainController.SelectedEngine == 46)
				Spacing = 1.5f;
			else
				Spacing = 4.1f;

			// With Distance 10, SizeOffset 2, InitDistanceOffset 1 and the default spacing 4.1,
			// max is 4.9, so Carts[0] sits 4.75 behind the tender.
			float maxDistance = Distance - trainController.TrainInformation.TrainInformation[trainController.SelectedEngine].SizeOffset + InitDistanceOffset - Spacing;
			CartDistance(Carts[0], trainController.TenderController, maxDistance);
		}
		else
		{	
			// Without a tender, the first cart follows the engine walker directly and no engine
			// spacing is subtracted. An empty Carts array makes Carts[0] throw.
			float maxDistance = Distance - trainController.TrainInformation.TrainInformation[trainController.SelectedEngine].SizeOffset + InitDistanceOffset;
			CartDistance(Carts[0], trainController.SplineCurvy, maxDistance);
		}


		// Each later cart trails the one before it by Distance - 0.15. Only indices up to 11 are
		// placed, so any further carts keep their old distance.
		if(Carts.Length > 1)
		{
			CartDistance(Carts[1], Carts[0], Distance);
		}
		if(Carts.Length > 2)
		{
			CartDistance(Carts[2], Carts[1], Distance);
		}
		if(Carts.Length > 3)
		{
			CartDistance(Carts[3], Carts[2], Distance);
		}
		if(Carts.Length > 4)
		{
			CartDistance(Carts[4], Carts[3], Distance);
		}
		if(Carts.Length > 5)
		{
			CartDistance(Carts[5], Carts[4], Distance);
		}
		if(Carts.Length > 6)
		{
			CartDistance(Carts[6], Carts[5], Distance);
		}
		if(Carts.Length > 7)
		{
			CartDistance(Carts[7], Carts[6], Distance);
		}
		if(Carts.Length > 8)
		{
			CartDistance(Carts[8], Carts[7], Distance);
		}
		if(Carts.Length > 9)
		{
			CartDistance(Carts[9], Carts[8], Distance);
		}
		if(Carts.Length > 10)
		{
			CartDistance(Carts[10], Carts[9], Distance);
		}
		if(Carts.Length > 11)
		{
			CartDistance(Carts[11], Carts[10], Distance);
		}
	}
}
