using System;
using System.Collections.Generic;
using System.Data;

/*
 * The majority of these classes are equivalent of the appropriate structure in the ReactProj.H.
 * Since C# doesn't handle structs with fixed size arrays, we opted for classes instead.
 * The names are kept identical to their counterpart in the C++ Header.
 */
namespace ReactSharedObjects
{
    /// <summary>
    /// CurveSetTypes is taken from the software header file and this class is a modified
    /// from the RCS_UFW_PowerMgt_t.
    /// </summary>
    public static class CurveSetTypes
    {

        public const UInt16 NotSet				= 0;     // No type specified yet
        public const UInt16 React_Performance	= 1031;  // performance
        public const UInt16 React_Tow			= 1032;  // tow
        public const UInt16 React_OffRoad		= 1033;  // off-road

        /// <summary>
        /// PersonalityDescription takes in a single UInt16 arg which is the curveset for one of the react
        /// personalities and returns a string of that personalities description
        /// Performance - 1031, Tow - 1032, Off-Road - 1033
        /// </summary>
        /// <param name="Personality_CurveSetId"></param>
        /// <returns></returns>
        public static string PersonalityDescription(UInt16 Personality_CurveSetId)
        {
            string ref_value = "";

            switch (Personality_CurveSetId)
            {
                case CurveSetTypes.NotSet:          // 0
                    ref_value = "Unknown";
                    break;

                case CurveSetTypes.React_Performance: // 1031
                    ref_value = "Performance";
                    break;

                case CurveSetTypes.React_Tow:       // 1032
                    ref_value = "Tow";
                    break;

                case CurveSetTypes.React_OffRoad:   // 1033
                    ref_value = "Off-Road";
                    break;

                default:
                    ref_value = "React";            // should not happen
                    break;
            }

            return ref_value;
        }


        public static string[] CurveSetList = { "Select Curve Type",
                                                "Performance",
                                                "Tow",
                                                "Off-Road" };

        /// <summary>
        /// List of curve set values in id - value same order as names in the list names
        /// </summary>
        public static UInt16[] CurveSetListValues = { NotSet,
                                                      React_Performance,
                                                      React_Tow,
                                                      React_OffRoad };

        /// <summary>
        /// PersonalityCurveSets gives a setup datatable that can be used i.e. pradio button for personality select
        /// </summary>
        /// <returns></returns>
        public static DataTable PersonalityCurveSets()
        {
            DataTable DT = new DataTable("PersonalityCurveSetTypes");
            DT.Columns.Add(new DataColumn("Id", System.Type.GetType("System.Int32")));
            DT.Columns.Add(new DataColumn("PersonalityCurveSetId", System.Type.GetType("System.UInt16")));
            DT.Columns.Add(new DataColumn("PersonalityCurveSetName", System.Type.GetType("System.String")));
            DataRow dr;

            dr = DT.NewRow();
            dr["Id"] = 0;
            dr["PersonalityCurveSetId"] = NotSet;
            dr["PersonalityCurveSetName"] = "Select Curve Type";
            DT.Rows.Add(dr);

            dr = DT.NewRow();
            dr["Id"] = 1;
            dr["PersonalityCurveSetId"] = React_Performance;
            dr["PersonalityCurveSetName"] = "Performance";
            DT.Rows.Add(dr);

            dr = DT.NewRow();
            dr["Id"] = 2;
            dr["PersonalityCurveSetId"] = React_Tow;
            dr["PersonalityCurveSetName"] = "Tow";
            DT.Rows.Add(dr);

            dr = DT.NewRow();
            dr["Id"] = 3;
            dr["PersonalityCurveSetId"] = React_OffRoad;
            dr["PersonalityCurveSetName"] = "Off-Road";
            DT.Rows.Add(dr);

            return DT;
        }
    }


    /// <summary>
    /// ReactDeviceInfo this represents the react device info struct from the c++ side, all data is collected from reactserial calls
    /// </summary>
    public class ReactDeviceInfo
    {
        /// <summary>
        /// should be set to PCL_VERSION constant
        /// as reported by the c device via the serial port
        /// </summary>
        public UInt32 PclVersion = 0;

        /// <summary>
        /// The application Version - 32 bit version number
        /// as reported by the c device via the serial port
        /// </summary>
        public UInt32 AppVersion = 0;
             
        /// <summary>
        /// The application version as a string
        /// as reported by the c device via the serial port
        /// </summary>
        public string AppVersionString = "";
        
        /// <summary>
        /// as reported by the c device via the serial port
        /// </summary>
        public UInt16  HardwareId = 0;
       
        /// <summary>
        /// as reported by the c device via the serial port
        /// </summary>
        public string SerialNumber = "";

        /// <summary>
        /// as reported by the c device via the serial port
        /// </summary>
        public string PartNumber = "";
        
        /// <summary>
        /// as reported by the c device via the serial port
        /// </summary>
        public int AutoLearnModeValue = 0x0;
        
        /// <summary>
        /// as reported by the c device via the serial port
        ///  React_Performance (1031)
        ///  React_Tow (1032)
        ///  React_OffRoad (1033)
        /// </summary>
        public UInt16 RawPersonalityTypeValue = 0;

        /// <summary>
        /// as reported by the c device via the serial port for the datalog enabled bit
        /// </summary>
        public OnOff DataLogging = OnOff.Unknown;

        /// <summary>
        /// as reported by the c device via the serial port for the led off mode
        /// </summary>
        public LedAutoOffSettings LedSetting = LedAutoOffSettings.NotSet;

        /// <summary>
        /// AutoLearnStatusText readable auto learn state based on the auto learn mode value
        ///  <br/> <b>-1 </b> - Unknown Value
        ///  <br/> <b> 0 </b> - Learning in process
        ///  <br/> <b> 1 </b> - Learned Min., learning Max.
        ///  <br/> <b> 2 </b> - Learning Min., learned Max.
        ///  <br/> <b> 3 </b> - Learn process completed
        /// </summary>
        public string AutoLearnStatusText
        {
            get
            {
                string returnValue = "";
              
                switch (AutoLearnModeValue)
                {
                    case -1:
                        returnValue = "Unknown";
                        break;
    
                    case 0:
                        returnValue = "Learning in process";
                        break;

                    case 1:
                        returnValue = "Learned Min. - Learning Max.";
                        break;

                    case 2:
                        returnValue = "Learning Min. - Learned Max.";
                        break;

                    case 3:
                        returnValue = "Learn process completed";
                        break;

                    default:
                        returnValue = "Unknown";
                        break;
                }

                return returnValue;
            }
        }

        /// <summary>
        /// both personality functions access the raw personality value from the structure
        /// </summary>
        public UInt16 Personality
        {
            get
            {
                return RawPersonalityTypeValue;
            }
        }

        public string PersonalityDescription
        {
            get
            {
                string returnValue = "";

                switch (Personality)
                {
                    case CurveSetTypes.NotSet:
                        returnValue = "Unknown";
                        break;

                    case CurveSetTypes.React_Performance:
                        returnValue = "REACT Performance";
                        break;

                    case CurveSetTypes.React_Tow:
                        returnValue = "REACT Tow";
                        break;

                    case CurveSetTypes.React_OffRoad:
                        returnValue = "REACT Off-Road";
                        break;

                    default:
                        returnValue = "React";
                        break;
                }

                return returnValue;
            }
        }

        public UInt16 CurveSetType
        {
            get
            {
                return Personality;
            }
        }
      
        /// <summary>
        /// IsCaliforniaEdition is a ref property that returns bool based on the Personality
        /// state and extracting and comparing to set values for WI and CA editions
        /// </summary>
        public bool IsCaliforniaEdition
        {
            get
            {
                if ((RawPersonalityTypeValue & 0x80) == 0x80)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        } 
    }
}
