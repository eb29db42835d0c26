using System;
using System.Xml.Serialization;
using System.IO;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

/// <summary>
/// Shows the selected engine's name and speed every frame and fills the info panel. The index from
/// Engine.SelectedEngine selects both the TrainInformation entry and the matching description
/// branch.
/// </summary>
public class TrainInfo : MonoBehaviour
{

    bool TrainInfoEnabled;
    public TrainController Engine;
    LanguageManager thisLanguageManager;

    public SplineWalkerDistance SplineCurvy;
    public EngineInfo[] TrainInformation;
    public Text NameText;
    public Text SpeedText;

    public Text TrainInfoText;

    public GameObject TrainInfoPanel;

    /// <summary>
    /// True shows km/h and false shows mph. Start overwrites the inspector value from PlayerPrefs.
    /// </summary>
    public bool Metric = true;


    // Use this for initialization
    void Start()
    {
        thisLanguageManager = LanguageManager.Instance;
         //Measurement Type
        Metric = true;
        //Get Settings due to unreliability of WebGL
        if (!string.IsNullOrEmpty(PlayerPrefs.GetString("Metric")))
        {
            // Only the exact, case-sensitive string "True" selects km/h. Any other stored value
            // switches the display to mph.
            if (PlayerPrefs.GetString("Metric") == "True")
            {
                Metric = true;
            }
            else
            {
                Metric = false;
            }
        }

        else
        {
            Metric = true;
        }
    }

    private void Update()
    {
        // Opposite trains skip key input and text updates, so only the driven train updates the
        // name and speed text.
        if (Engine.IsOppositeTrain)
            return;
        if (Input.GetKeyDown(KeyCode.I))
        {
            ToggleEngineInfo();

        }

        // The cast truncates toward zero. For example, a spline speed of 10 gives 33.939, which is
        // shown as 33.
        int Speed = (int)(SplineCurvy.Speed * 3.3939f);

        //Speed to Display
        string SpeedDisplay = " " + thisLanguageManager.GetTextValue("MobileGUI.Speed") + " " + Speed + " kph";
            // An exact zero gets a fixed 0 in the chosen unit. A small nonzero speed can still
            // truncate to 0 on the other paths.
            if (SplineCurvy.Speed == 0)
            {

                if (Metric==true)
                {
                    SpeedDisplay = " " + thisLanguageManager.GetTextValue("MobileGUI.Speed") + " 0 kph";
                }

                else
                    SpeedDisplay = " " + thisLanguageManager.GetTextValue("MobileGUI.Speed") + " 0 mph";

            }

            else if (Metric == false)
            {
             // Converts the already truncated km/h value, so rounding happens twice. For example,
             // 33 km/h gives 20.5, which is shown as 20 mph.
             Speed = (int)(Speed * 0.621371f);

                    SpeedDisplay = " " + thisLanguageManager.GetTextValue("MobileGUI.Speed") + " " + Speed + " mph";

            }

        // TrainInformation needs an entry for every index SelectedEngine can take. A shorter array
        // throws here on every frame.
        NameText.text = TrainInformation[Engine.SelectedEngine].EngineName;
        SpeedText.text = SpeedDisplay;

    }

    /// <summary>
    /// Flips visibility based on the current hierarchy state and rewrites the description on both
    /// open and close.
    /// </summary>
    public void ToggleEngineInfo()
    {

        TrainInfoPanel.gameObject.SetActive(!TrainInfoPanel.gameObject.activeInHierarchy);
        TrainDescription();

    }

    /// <summary>
    /// Maps SelectedEngine to a fixed English block that does not go through LanguageManager. Each
    /// test checks a distinct index, so the branch order does not change the result.
    /// </summary>
    public void TrainDescription()
    {
        // Stays null for indices that have no branch, such as 40, 42 or anything above 48, and
        // that null is what gets assigned to the text.
        string TrainDescriptionName = null;

        //Poland Lyudinovo
        if (Engine.SelectedEngine == 4)
        {
            TrainDescriptionName = "Lyudinovo TGM3 \n\nBuilder: Lyudinovo (USSR), Fablok(Poland)\nBuild Date: 1963-1966" +
                "\nLength: 12,600 mm (500 in)\nGauge: 1,435 mm (4 ft 8 1/2 in)\nWeight: 70T\nEngine Type: Diesel Four-Stroke" +
                "\nOperated By: PKP (Poland)\nTotal Produced: 56\nAlternative Deisgnations: SM15, Ls750H, 12D";
        }

       else if (Engine.SelectedEngine == 1)
        {
            TrainDescriptionName = "GE C36-7i \n\nBuilder: GE Transportation Systems" +
                "\nGE do Brazil\nBuild Date: 1978–1989\nTotal Produced: 599\nGauge: 4 ft 8 1/2 in (1,435 mm)" +
                "\nOperated in: North America, Australia, Mexico, Estonia, China";
        }

        //Hudsons NYC
        else if (Engine.SelectedEngine == 17)
        {
            TrainDescriptionName = "NYC Hudson\n\nHudsons J-3 with a streamlined Casing\nBuild Date: 1937–1938\nTotal Produced: 10 (Streamlined Casing)" +
                "\nConfiguration: 4-6-4\nTop Speed: 110 mph/177 km/h\nGauge: 4 ft 8 1/2 in (1,435 mm)\nOperated in: North America \n";
        }

        //TE7
        else if (Engine.SelectedEngine == 14)
        {
            TrainDescriptionName = "Passenger Diesel Locomotive TE7\n\nOperated in: USSR\nBuilder: Peresvet Company of St. Petersburg" +
                "\nBuild Date:1957- \nTop Speed: 140 kph\nWeight: 127T\nPower Output: 2,000 hp" +
                "\nMain Use: Express Passenger Trains";
        }
        //SD40 Light
        else if (Engine.SelectedEngine == 5)
        {
            TrainDescriptionName = "EMD SD40-1 \n\nBuilder: GM Electro-Motive Division (EMD)" +
                "\nBuild Date:1966–1972\nTotal Produced: 1,268\nGauge: 4 ft 8 1/2 in (1,435 mm)" +
                "\nLength: 65 ft 8 in (20.02 m)\nWidth: 10 ft 0 in (3.05 m)\nHeight: 15 ft 5 1/4 in (4.71 m)" +
                "\nWeight: 360,000 lb (160,000 kg)\nCylinders: V16 \nTop Speed: 83 mph (134 km/h) \nPower Output: 3,000 hp (2,240 kW)";
        }
        //Prussian T
        else if (Engine.SelectedEngine == 6)
        {
            TrainDescriptionName = "Prussian T 18\n\nTotal Produced: 534" +
                "\nBulder: Stettiner Maschinenbau AG Vulcan" +
                "\nBuild Date:1912–1927\nWheel arrangement: 4-6-4T\nRetired:1975\nTop Speed: 100km/h\n";
        }

        //TEP70
        else if (Engine.SelectedEngine == 7)
        {
            TrainDescriptionName = "Diesel Passenger Locomotive TEP70\n\nBuild Date: 1973 to Current" +
                "\nBuilder: Kolomensky Zavod\nWeight: 135T\nTop Speed: 160 km/h (100 mph)\n" +
                " Power: 2964 kW (4000HP)\nEngine: Kolomna type 2A-5D49, 4 stroke V16" +
                "\nGauge: 1520 mm (5 ft)\nOperated In: Russia, Ukraine, Belarus, Estonia, \nLatvia, Lithuania, and Kazakhstan\n";
        }
        //VL65
        else if (Engine.SelectedEngine == 8)
        {
            TrainDescriptionName = "VL65\n\nBuild Date: 1992 to 1998" +
                "\nBuilder: Builder:  NEVZ" +
                "\nTotal Produced: 48 \nTop speed: 120 km/h\nGauge: 1520 mm" +
                " \nLength:\t22.50 m\nPower output:\t4080 kW\nMotors: 6";
        }

        //SD70
        else if (Engine.SelectedEngine == 9)
        {
            TrainDescriptionName = "EMD SD70AC\n\nBuilder: GM Electro-Motive Division (EMD)" +
            " \nBuild Date: 1993 – current\nTotal Produced: 1,646 \nCylinders: V16\nTop Speed: 70 mph/112 km/h \nWeight: 394,000 lbs\nLength: 22 m";
        }

        //GP30
        else if (Engine.SelectedEngine == 15)
        {
            TrainDescriptionName = "EMD GP30C-2\n\nBuilder: GM Electro-Motive Division (EMD)" +
            " \nBuild Date: 1961 – 1963\nTotal Produced: 948 \nCylinders: V16\nTop Speed: 78 mph (126 km/h) \nWeight: 253,000 lb (115,000 kg)" +
            "\nLength: 56 ft 2 in (17.12 m)";
        }

        //Bavarian S2/6
        else if (Engine.SelectedEngine == 2)
        {
            TrainDescriptionName = "Bavarian S 2/6\n\n Build Date: 1906" +
            "\nTotal: 1\nBuilder: Maffei\nWheel:\t4-4-4\nTop speed: 154.5 km/h\nCurrent: Nuremberg Transport Museumn\n";
        }

        //GE70Switch
        else if (Engine.SelectedEngine == 0)
        {
            TrainDescriptionName = "GE 70-ton Switcher\n\nBuilder: GE " +
            "\nBuild Date: 1947–1955\nTotal Produced: 238Gauge: 4 ft 8 1/2 in (1,435 mm) \nCylinders: V6 \nPower: 500–660 hp (373–492 kW)";
        }

        //R160/NYC Sub
        else if (Engine.SelectedEngine == 13)
        {
            TrainDescriptionName = "R160 New York Subway\n\nBuilder: Alstom, Kawasaki Heavy Industries" +
                " \nBuild Date: 2005-2010\nTotal Produced: 1662\nLength: 60.21 feet (18.35 m)\nWidth: 9.77 feet (2,978 mm)" +
                "\n Height: 12.13 feet (3,697 mm)\nMaximum Speed: 55 mph (89 km/h) \nOperated In: New York City Subway";
        }
        //Skoda Electric
        else if (Engine.SelectedEngine == 3)
        {
            TrainDescriptionName = "Skoda CHS4 Electric Locomotive\n\nBuilder: Skoda Works" +
                " \nBuild Date: 1963-1972\nTotal Produced: 232" +
                " \nGauge\t1,524 mm (5 ft) \nLength\t19,980 mm (787 in)\nHeight\t5,240 mm (206 in)" +
                " \nWeight: 123 t\nTop Speed:\t160 km/h (99 mph)\nOperated In: Soviet Union, Ukraine";
        }

        //Dash 9
        else if (Engine.SelectedEngine == 10)
        {
            TrainDescriptionName = "GE Dash 9 \n\nBuilder: GE Transportation Systems" +
            " \nBuild Date: 1993–2004 \nGauge: 4 ft 8 1/2 in (1,435 mm)" +
            "\nLength: 73 ft 2 in (22.30 m)\nWidth: 10 ft 3 in (3.12 m)\nHeight: 16 ft 0 in (4.88 m)" +
            "\nTop Speed:70 mph (110 km/h)\nWeight: 425,000 lb (192,800 kilograms) \nEngine: Four Stroke Cycle Diesel Engine\nCylinders: V16 " +
            "\nPower Output: 4,400 hp (3,281 kW) \nLocale: North America, Brazil, Australia";
        }

        //WDP-4
        else if (Engine.SelectedEngine == 11)
        {
            TrainDescriptionName = "WDP-4\n\nBuilder: EMD & DLW" +
            "\nBuild Date: 2001-Present \nGauge: 5 ft 6 in (1,676 mm)\nTop Speed:99 mph/160 km/h" +
            "\nWeight: 118t \nEngine: GM-EMD 16-710, 4000hp\nLocale: India";
        }

        //P42
        else if (Engine.SelectedEngine == 16)
        {
            TrainDescriptionName = "Amtrak P42 \n\nBuilder: GE Transportation Systems" +
            " \nBuild Date: 1992–2001\nTotal Produced: 321 \nGauge: 4 ft 8 1/2 in (1,435 mm)" +
            " \nLength: 69 ft 0 in (21.03 m)\nWidth\t10 ft 0 in (3.05 m) \nHeight: 14 ft 4 in (4.37 m)" +
            "\nEngine Type: 45° V16, Four Stroke\nTop Speed: 110 mph (177 km/h)";
        }

        //Flying Scotsman
        else if (Engine.SelectedEngine == 12)
        {
            TrainDescriptionName = "Flying Scotsman\n\nBuilder: Doncaster Railway Works" +
            "\nBuild Date: 1923\nConfiguration: 4-6-2\nLength: 70 feet (21.6 m)\nHeight: 13 feet (4.0 m)" +
            "\nTop speed: 100 mph (161 km/h)\nOperated: 1923-1963\nCurrent Owner: National Railway Museum\n";
        }

        //PRAHA/LUDMILLA 390
        else if (Engine.SelectedEngine == 18)
        {
            TrainDescriptionName = "390 Pendolino\n\nIn service: 23 July 2002 – Present" +
            "\nManufacturer: Alstom (Fiat)\nNumber Built: 57\nTop Speed:140 mph/225 km/h" +
            "\nLength	25.1 m (82 ft 4 in) Cab Cars " +
            "\nWidth: 2.73 m (8 ft 11 in)\nHeight: 3.56 m (11 ft 8 in)";
        }

        //D LINE
        else if (Engine.SelectedEngine == 19)
        {
            TrainDescriptionName = "1995 London Underground Tube Stock\n\nManufacturer:Alstom\nLines served:Northern" +
            "\nTop Speed: 62 mph/100 km/h";
        }

        //P5 PATH
        else if (Engine.SelectedEngine == 20)
        {
            TrainDescriptionName = "Path PA-5\n\nManufacturer: Kawasaki" +
            "\nTop Speed: 55 mph/89 km/h\n";
        }

        //ALCO S3
        else if (Engine.SelectedEngine == 21)
        {
            TrainDescriptionName = "ALCO S3\n\nManufacturer: ALCO " +
            "\nBuild Date: February 1950 – November 1953\nTotal Produced: 292 " +
            "\nTop Speed: 60 mph/96 km/h\nGauge: 4 ft 8 1/2 in (1,435 mm)\nCylinders Straight: 6\nPower Output: 660 hp (490 kW)" +
            "\nLocale	North America, Brazil, United Kingdom\n";
        }

        //EMD SD7
        else if (Engine.SelectedEngine == 22)
        {
            TrainDescriptionName = "EMD SD7\n\nManufacturer: GM Electro-Motive Division " +
            "\nBuild Date: 1952 - 1953\nTotal Produced: 188 " +
            "\nTop Speed: 65 mph/104 km/h\nGauge: 4 ft 8 1/2 in (1,435 mm)\nCylinders V16" +
            "\nPower Output: 1500 hp (1.12MW)\nLocale:United States\n";
        }

        //GE ES44DC
        else if (Engine.SelectedEngine == 23)
        {
            TrainDescriptionName = "GE ES44DC(Evolution Series)\n\nGM Electro-Motive Division " +
            "\nBuild Date: 2003 - Present\nTop Speed: 70 mph/112 km/h" +
            "\nLength: 73 ft 2 in (22.30 m)\nEngine type: 4-stroke diesel engine\nCylinders: V12\n Power Output: 4,400 hp (3,280 kW)" +
            "\nNicknames	GEVO, Roarer"

            ;
        }

        //EMD F9
        else if (Engine.SelectedEngine == 24)
        {
            TrainDescriptionName = "EMD F9\n\nGeneral Motors Electro-Motive Division (EMD) " +
            "\nBuild Date: February 1953 – May 1960\nTotal Produced: 99 A units, 156 B units " +
            "\nGauge: 4 ft 8 1/2 in (1,435 mm)\nEngine Type: Two-stroke diesel " +
            "\nCylinders: V16 \nTop speed: 65  mph (105 km/h) " +
            "\nPower output: 1,750 hp (1.30 MW) \n";

        }
        //Mallard
        else if (Engine.SelectedEngine == 25)
        {
            TrainDescriptionName = "LNER Class A4 4468 Mallard\n\nDesigner: Sir Nigel Gresley" +
            "\nBuilder: LNER Doncaster Works 3 March 1938\nConfiguration: 4-6-2\nGauge 4 ft 8 1/2 in (1,435 mm)" +
            "\nLength: 70 ft (21.34 m)\nWeight: 102.95 long tons (104.6 t)" +
            "\nWithdrawn: 25 April 1963\nCurrently: National Railway Museum, York" +
            "\nSpeed record at 125.88 mph (202.58 km/h) on 3 July 1938 ";
        }

        //Alco Century 420
        else if (Engine.SelectedEngine == 26)
        {
            TrainDescriptionName = "ALCO Century 420\n\nBuild Date: June 1963 – August 1968" +
            "\nTotal Produced: 131" +
            "\nGauge: 4 ft 8 1/2 in (1,435 mm)\nTop Speed: 68 mph/110 km/h" +
            "\nPower Output: 2,000 hp (1,491 kW)" +
            "\nType: Road Switcher";
        }

        //TGV-Duplex
        else if (Engine.SelectedEngine == 27)
        {
            TrainDescriptionName = "TGV Duplex\n\nManufacturer: GEC-Alsthom, Alstom" +
            "\nConstructed: 1995-2012\nNumber Built: 89" +
            "\nTop Speed: 199 mph/320 km/h " +
            "\nTrack gauge: 1,435 mm (4 ft 8 1/2 in)\nFormation: 10 cars" +
            "\nCapacity: 508 seats\nOperator: SNCF\n";
        }

        //Challanger
        else if (Engine.SelectedEngine == 28)
        {
            TrainDescriptionName = "Union Pacific Challenger\n\n Builder:American Locomotive Company (ALCO)" +
            "\nBuild Date: 1936–1944\nConfiguration: 4-6-6-4\nGauge: 4 ft 8 1⁄2 in (1,435 mm)" +
            "\nTop Speed:70 mph (110 km/h)";
        }

        //I4
        else if (Engine.SelectedEngine == 29)
        {
            TrainDescriptionName = "New York Central 0-6-0\n\n Builder:American Locomotive Company (ALCO)" +
            "\nConfiguration: 0-6-0" +
            "\nTop Speed:70 mph/112 km/h\n";
        }

        //4-6-0
        else if (Engine.SelectedEngine == 30)
        {
            TrainDescriptionName = "South Pacific Coast 4-6-0\n\nBuilder:Baldwin Locomotive Works" +
            "\nBuilt: 1889\nWeight: 72,505 lbs\nConfiguration: 4-6-0" +
            "\nTop Speed: 50 mph/80 km/h";
        }

        //Northern
        else if (Engine.SelectedEngine == 31)
        {
            TrainDescriptionName = "4-8-4 Northern\n\nBuilder:ALCO" +
            "\nYear: 1926-1949\n Top Speed: 100 mph, 160 km/h\n";

        }
  
        else if (Engine.SelectedEngine >= 32 && Engine.SelectedEngine <= 37)
        {
            // Indices 32 to 37 inclusive all share this one generic heading.
            TrainDescriptionName = "Kids Train\n\n";

        }

        //Regio Panther
        else if (Engine.SelectedEngine == 38)
        {
            TrainDescriptionName = "Regio Panther\nŠkoda 7Ev\n\nBuilder:Škoda" +
            "\nYear: 2011-Today\nTop Speed: 99 mph/160 km/h\nType: Electric" +
            "\nBuilt: 26 units\nOperator: České dráhy";

        }

        //PENN RR GG1
        else if (Engine.SelectedEngine == 39)
        {
            TrainDescriptionName = "Pennsylvania Railroad GG1\n\nBuilder:GE Transportation" +
            "\nYear: 1934 – 1943\nTop Speed: 100 mph (160 km/h)" +
            "\nType: Electric\nBuilt: 139 units" +
            "\nOperator: Pennsylvania Railroad, Penn Central, Conrail, Amtrak, New Jersey Transit";

        }


        //N&W J class
        else if (Engine.SelectedEngine == 41)
        {
            TrainDescriptionName = "N&W J class\n\nBuilder:Roanoke Shops" +
            "\nYear: May 1950\nTop Speed: 110 mph (177 km/h)" +
            "\nType: Steam\nBuilt: 14 units" +
            "\nOperator: Norfolk & Western\nConfiguration: 4-8-4" +
            "\nLength: 109 ft 2 in (33.27 m)" +
            "\nHeight: 16 ft 2 in (4.93 m)" +
            "\nWeight: 494,000 lb (224.1 tonnes)";

        }

        //X72500
        else if (Engine.SelectedEngine == 43)
        {
            TrainDescriptionName = "X72500\n\nBuilder:Alstom" +
            "\nYear: 1997-2002\nTop Speed: 160 km/h (99 mph)" +
            "\nType: Diesel\nBuilt: 117 units" +
            "\nOperator: SNCF";

        }

        //X73500
        else if (Engine.SelectedEngine == 44)
        {
            TrainDescriptionName = "X73500\n\nBuilder:Alsthom DDF" +
            "\nYear: 1999-2004\nTop Speed: 140 km/h (87 mph)" +
            "\nType: Diesel\nSingle Railcars" +
            "\nBuilt: 318 units" +
            "\nOperator: SNCF - TER";

        }

        //GP38
        else if (Engine.SelectedEngine == 45)
        {
            TrainDescriptionName = "EMD GP38 \n\nBuilder: GM Electro-Motive Division (EMD) " +
            "\nBuild Date: 1966 – 1971\nTotal Produced: 706 " +
            "\n Top Speed: 65 mph/104 kph\nGauge: 4 ft 8 1/2 in (1,435 mm)\nCylinders: V16" +
            "\nPower Output: 2,000 hp (1.49 MW)" +
            "\nOperated in: North America";

        }

        //Mogul
        else if (Engine.SelectedEngine == 46)
        {
            TrainDescriptionName = "Mogul Steam Locomotive" +
            "\nConfiguration: 2-6-0" +
            "\nYear: 1875\nTop Speed: 50 mph/80 km/h" +
            "\nOperated in: North America";

        }

        //Metrovagonmash 81-760
        else if (Engine.SelectedEngine == 47)
        {

            TrainDescriptionName = "Metrovagonmash 81-760" +
            "\nBuilder: Metrovagonmash" +
            "\nYear: 2010-Present\nTop Speed: 62 mph/100 km/h" +
            "\nPower:680 kilowatts (910 hp)\nLength:20.12 metres (66.0 ft)" +
            "\nHeight:3.68 metres (12.1 ft)\nWidth:2.69 metres (8 ft 10 in)" +
            "\nOperated in: Moscow Metro";

        }

        //CTA 5000
        else if (Engine.SelectedEngine == 48)
        {
            TrainDescriptionName = "CTA 5000 series" +
            "\nBuilder:Bombardier Transportation" +
            "\nYear: 2011-Present\nTop Speed: 70 mph/110 km/h" +
            "\nLength:48 feet (14.63 m)" +
            "\nHeight:12 feet (3.66 m)" +
            "\nWidth:9 feet 4 inches (2.84 m)" +
            "\nOperated in: Chicago L";

        }

        // Also assigned when the toggle has just hidden the panel.
        TrainInfoText.text = TrainDescriptionName;
    }

}
