using System;
using System.Runtime.InteropServices;

/* All common enumerations and error codes. */
namespace IxnoRix
{
    using ubyte = Byte;
    using uword = UInt16;
    using udword = UInt32;

	/// <summary>
	/// HT_RESULT_TYPE enumeration.
	/// </summary>
	public enum HTComparisonResult : int
	{
		Unknown						= 0x00,
		Error						= 0x01,
		Match						= 0x02,
		MisMatch					= 0x03,
		MisMatchValues				= 0x04,
		MisMatchData				= 0x05,
		LeftOnly					= 0x06,
		RightOnly					= 0x07,
	}


	/// <summary>
	/// HT_ECUTYPE
	/// </summary>
	public enum ECUType : uint
	{
		PowertrainEngineControlModule                    = 0x00001,
        TransmissionControlModule                        = 0x00002,
        AntilockBrakeSystem                              = 0x00003,
        FuelInjectionControlModule                       = 0x00004,
        PreloadedPowertrainEngineControlModule           = 0x00005,
        RemoteControlDoorLockReceiverModuleNonProgrammable = 0x00006,
        BodyControlModuleNonProgrammable                 = 0x00007,
        BodyControlModule                                = 0x00008,
		TotallyIntegratedPowerModule					= 0x00009,
        NonProgrammableModule                            = 0x000FF,
		GenericModule									= 0X00100,
		EngineECU										= PowertrainEngineControlModule,
		TrnCtlModl										= TransmissionControlModule,
		Reserved06										= 0x00006,
		Reserved07										= 0x00007,
		UnknownType										= NonProgrammableModule,
		PCLEngineECU									= 0x00101,
		PCLTrnCtlModl									= 0x00102
	}


	/// <summary>
	/// HT_DEV_USE_TYPE
	/// </summary>
	public enum DeviceUseType : uint
	{
		Single		= 0x00000000,
		Multi		= 0x00000001,
		Unknown		= 0xFFFFFFFF
	}


    public enum HTError : int
    {
        HTERR_NONE                                  = 0x00000000,           /* No error */

        HTERR_GENERAL                               = -1,                   /* Catch-all error code */
        HTERR_TIMEOUT                               = -2,                   /* Time out error code */
        HTERR_ABORT                                 = -3,                   /* Call was aborted */
        HTERR_UNDEF_FUNCT                           = -4,                   /* Call to undefined entry point */

        HTERR_PARAM                                 = -5,                   /* Parameter error */

		HTERR_INTERNAL								= -6,					/* Internal error */
		HTERR_INTERNAL_MUTEX						= -7,					/* Internal error */
		HTERR_INTERNAL_TIME							= -8,					/* Internal error */
		HTERR_INTERNAL_IFACE						= -9,					/* Internal error */
		HTERR_INTERNAL_THREAD						= -10,					/* Internal error */

		HTERR_SPLICE_ERROR							= -11,					/* Internal splice error */

		HTERR_UNKNOWN								= -499,                 /* Mask For Unknown Error */

		HTERR_COMM									= -500,					/* Communications Base Error Code */
		HTERR_COMM_BOUND							= -501,					/* Communications Device Is Currently Bound */
		HTERR_COMM_FIFO_FULL						= -502,					/* Communications FIFO is full or timeout occurred on the send */
		HTERR_COMM_FIFO_EMPTY						= -503,					/* Communications FIFO is empty or timeout occurred on the recieve */
        HTERR_COMM_OPEN                             = -504,                 /* Unable To Open Communications Device */
		HTERR_COMM_NOTBOUND							= -505,					/* Communications Device Is Current Not Bound */
		HTERR_COMM_RECV								= -506,					/* Communications Device Failed To Receive Data */
		HTERR_COMM_SEND								= -507,					/* Communications Device Failed To Send Data */
		HTERR_COMM_TIMEOUT              = -508,     /* A Timeout Exceeded */

		HTERR_COMM_UNKNOWN							= -999,					/* Mask For Unknown Communications Error */


		HTERR_COMM_CAN								= -550,					/* CAN Communications Error Code Base */
		HTERR_COMM_CAN_TX							= -551,					/* Failed To Transmit On CAN Bus */
		HTERR_COMM_CAN_NOACK						= -552,					/* Failed To Receive CAN Acknowledgement */
		HTERR_COMM_CAN_ARBID						= -553,					/* Failed To Obtain CAN Arbitration */
		HTERR_COMM_CAN_BUSERR						= -554,					/* CAN Bus Error */
		HTERR_COMM_CAN_DATA							= -555,					/* Failed To Read CAN Data */
		HTERR_COMM_CAN_DLC							= -556,					/* Invalid CAN DLC Value */
		HTERR_COMM_CAN_PASSIVE						= -557,					/* CAN Device Is In Passive Mode When An Active Mode Is Required */
		HTERR_COMM_CAN_ACTIVE						= -558,					/* CAN Device Is In Active Mode When We Were Expecting Passive */
		HTERR_COMM_CAN_CRC							= -559,					/* Received Frame With Bad CRC */
		HTERR_COMM_CAN_BITERR						= -560,					/* Bit Error. Indicates That A Frame Was Received Intact And Dominant Bit Was Overwritten On Transmit */

		HTERR_COMM_CAN_UNK							= -599,					/* Mask For Unknown CAN Error */


		HTERR_COMM_J1850							= -600,					/* J1850 Error Code Base */

		HTERR_COMM_J1850_UNK						= -649,					/* Mask For Unknown J1850 Error */


		HTERR_COMM_RS232							= -650,					/* RS232 Error Code Base */
		HTERR_COMM_RS232_OVERRUN					= -651,					/* RS232 Overrun Error */
		HTERR_COMM_RS232_BREAK						= -652,					/* RS232 Break Condition */
		HTERR_COMM_RS232_FRAME						= -653,					/* RS232 Framing Error */
		HTERR_COMM_RS232_SPEED						= -654,					/* Unable To Set Requested RS232 Port Speed */
		HTERR_COMM_RS232_RECV						= -655,					/* RS232 Error Receiving Data */
		HTERR_COMM_RS232_SEND						= -656,					/* RS232 Error Sending Data */

		HTERR_COMM_RS232_UNK						= -699,                 /* Mask For Unknow RS232 Error */


		HTERR_COMM_SCI								= -700,                 /* SCI Error Code Base */
		HTERR_COMM_SCI_BAD_ECHO						= -701,                 /* Bad Echo Of SCI Data Following A Send */

		HTERR_COMM_SCI_UNK							= -749,                 /* Mask For Unknow SCI Error */


		HTERR_COMM_SPI								= -750,					/* SPI Error Code Base */

		HTERR_COMM_SPI_UNK							= -799,					/* Mask For Unknow SPI Error */


		HTERR_COMM_LBCC                				= -800,					/* LBCC Error Code Base */
		HTERR_COMM_LBCC_SEND						= -801,					/* LBCC Send Failed */
		HTERR_COMM_LBCC_RECV						= -802,					/* LBCC Receive Failed */
		HTERR_COMM_LBCC_FRDR_SET					= -803,					/* LBCC Failed To Force Reader */
		HTERR_COMM_LBCC_INIT_SET					= -804,					/* LBCC Failed To Set Initialization Bits */
		HTERR_COMM_LBCC_INIT_GET					= -805,					/* LBCC Failed To Get Initialization Bits */

		HTERR_COMM_LBCC_UNK							= -849,					/* Mask for unknown LBCC error */


		HTERR_COMM_ISO9141							= -850,                 /* ISO 9141 Error Code Base */
		HTERR_COMM_ISO9141_BAD_ECHO					= -851,                 /* Bad Echo Of ISO 9141 Data Following A Send */

		HTERR_COMM_ISO9141_UNK						= -899,					/* Mask For Unknow ISO 9141 Error */


        HTERR_LINK                                  = -1000,                /* Error Code Base */
        HTERR_LINK_LOCKED                           = -1001,                /* Controller Is Locked-Out From PCM Access */
        HTERR_LINK_UNK_PROT                         = -1002,                /* Unsupported PCM Access Protocoal */
        HTERR_LINK_READ_FAIL                        = -1003,                /* Failed To Read Opened Dirents */
        HTERR_LINK_WRITE_FAIL                       = -1004,                /* Failed To Write Or Set Dirent Attributes */

        HTERR_LINK_UNKNOWN                          = -1499,                /* Mask For Unknow Error */


		HTERR_LINK_DC								= -1050,				/* Diag Cartridge Link Error Code Base */

		HTERR_LINK_DC_UNK							= -1099,				/* Mask For Unknow DC Link Error */


		HTERR_LINK_GM								= -1100,				/* GM B-Link Link Error Code Base */

		HTERR_LINK_GM_UNK							= -1149,				/* Mask For Unknow GM Link Error */


	  HTERR_LINK_FD																					= -1150,		/* Ford Extended Protocol Error Code Base */
	  HTERR_LINK_FD_NOSUPPORT			  										= -1151,    /* Unsupported Function */
	  HTERR_LINK_FD_IDFAIL																= -1152,		/* Uploading id/bcs/data failed. Section does not have valid data. */
	  HTERR_LINK_FD_PIDFAIL																= -1153,		/* Received data does not match previously received pids. */
	  HTERR_LINK_FD_DPIDFAIL															= -1154,		/* Dynamic pids set does not match previously defined data pids. */
	  HTERR_LINK_FD_DPIDSTREAM														= -1155,		/* Invalid dynamic pid stream. */
	  HTERR_LINK_FD_INVALIDCMD														= -1156,		/* Invalid Command. */
	  HTERR_LINK_FD_BUSY																	= -1157,		/* Busy rep. No Data. */
	  HTERR_LINK_FD_CONDITION															= -1158,		/* Last cmd was bad. Comm link ok. */
	  HTERR_LINK_FD_SECURE																= -1159,		/* Serial comm link is secure. For SCP, manually put a Request Down command at the beginning of your stream. */
	  HTERR_LINK_FD_KEYFAIL																= -1160,		/* Failed 2nd Key or security fail back in SCP. */
	  HTERR_LINK_FD_XFERERROR															= -1161,		/* Download/upload error. Check your download/upload files. */
	  HTERR_LINK_FD_XFERCHKSM															= -1162,		/* Download checksum error. Check your download dump file. */
	  HTERR_LINK_FD_WAIT																	= -1163,		/* Currently Busy. Send a response required poll packet to see if PCM is now available. */
	  HTERR_LINK_FD_XFERSIZE															= -1164,		/* Requested Transfer size of data invalid. */
	  HTERR_LINK_FD_INV_RANGE															= -1165,		/* Parameter is either out of range or outside the addressing mode. */

		HTERR_LINK_FD_UNK															        = -1199,		/* Unknown Ford Extended Protocol Error. */

		HTERR_LINK_PCL																= -1200,				/* PCComm Link Error Codes */
		HTERR_LINK_PCL_CMDUNK														= -1201,			/* Unknown command error */
		HTERR_LINK_PCL_CHECKSUM														= -1202,			/* Checksum last command error */
		HTERR_LINK_PCL_NOLINK														= -1203,			/* Controller not available */
		HTERR_LINK_PCL_PIDREQ														= -1204,			/* No longer supported */
		HTERR_LINK_PCL_PIDEXISTS													= -1205,			/* No longer supported */
		HTERR_LINK_PCL_UNINIT														= -1206,			/* Unit not initialized */
		HTERR_LINK_PCL_ADDR															= -1207,			/* Immediate command: address error */
		HTERR_LINK_PCL_FAIL															= -1208,			/* Immediate command: failure */
		HTERR_LINK_PCL_INIT															= -1209,			/* Immediate command: init fail */
		HTERR_LINK_PCL_KEY															= -1210,			/* Immediate command: unlock error */
		HTERR_LINK_PCL_MSIZE														= -1211,			/* Configure command: memory size error */
		HTERR_LINK_PCL_STRING														= -1212,
		HTERR_LINK_PCL_TEST															= -1213,
		HTERR_LINK_PCL_NOINFO														= -1214,			/* Read info command: info is null */
		HTERR_LINK_PCL_LOCKED														= -1215,			/* Unit is locked */
		HTERR_LINK_PCL_NOPACKET														= -1216,			/* Receive packet command: no packet present */
		HTERR_LINK_PCL_NOTOPEN														= -1217,			/* Receive packet command: packet not open */
		HTERR_LINK_PCL_OPEN															= -1218,			/* Send packet command: already open */
		HTERR_LINK_PCL_PKT															= -1219,			/* Receive packet command: invalid packet */

		HTERR_LINK_PCL_UNK															= -1249,			/* Masked for unknown PCL errors */


		HTERR_LINK_PCM															    = -1250,			/* PCM links error codes */
		HTERR_LINK_PCM_NOSUPPORT													= -1251,			/* Unsupported Function */
		HTERR_LINK_PCM_IDFAIL														= -1252,			/* Uploading id/bcs/data failed. Section does not have valid data. */
		HTERR_LINK_PCM_PIDFAIL														= -1253,			/* Received data does not match previously received pids. */
		HTERR_LINK_PCM_DPIDFAIL														= -1254,			/* Dynamic pids set does not match previously defined data pids. */
		HTERR_LINK_PCM_DPIDSTREAM													= -1255,			/* Invalid dynamic pid stream. */
		HTERR_LINK_PCM_INVALIDCMD													= -1256,			/* Invalid Command. */
		HTERR_LINK_PCM_BUSY															= -1257,			/* Busy rep. No Data. */
		HTERR_LINK_PCM_CONDITION													= -1258,			/* Last cmd was bad. Comm link ok. */
		HTERR_LINK_PCM_SECURE														= -1259,			/* Serial comm link is secure. For SCP, manually put a Request Down command at the beginning of your stream. */
		HTERR_LINK_PCM_KEYFAIL														= -1260,			/* Failed 2nd Key or security fail back in SCP. */
		HTERR_LINK_PCM_XFERERROR													= -1261,			/* Download/upload error. Check your download/upload files. */
		HTERR_LINK_PCM_XFERCHKSM													= -1262,			/* Download checksum error. Check your download dump file. */
		HTERR_LINK_PCM_WAIT															= -1263,			/* Currently Busy. Send a response required poll packet to see if PCM is now available. */
		HTERR_LINK_PCM_XFERSIZE														= -1264,			/* Requested Transfer size of data invalid. */
		HTERR_LINK_PCM_LOCKED														= -1265,			/* PCM is in Link Init Lockout */
		HTERR_LINK_PCM_INVRANGE														= -1266,			/* Parameter is either out of range or outside the addressing mode. */
		HTERR_LINK_PCM_LINKINVLD													= -1267,			/* Link is invalid or does not match on down picked.  */
		HTERR_LINK_PCM_NOTBLANK														= -1268,			/* Check for blank & unprog failed.  */
		HTERR_LINK_PCM_UNK															= -1299,			/* Unknown PCM links errors */


		HTERR_DRVR									= -1500,				/* DLL Error Code Base */
		HTERR_DRVR_IRQ_ACTIVE						= -1501,				/* An Interrupt Request Is Already Active. Attempt To Install Again */
		HTERR_DRVR_INIT_FAILED						= -1502,                /* DLL Initialization Failed */
		HTERR_DRVR_UNINIT							= -1503,				/* DLL Is Not Initialized */
		HTERR_DRVR_DEV_UNK							= -1504,				/* Unknown Or NULL Device Name */
		HTERR_DRVR_DEV_DISCONNECT					= -1505,				/* Device Has Been Disconnected */
		HTERR_DRVR_NOT_LOADED						= -1506,				/* Driver Not Loaded, But Open Attempted */

		HTERR_DRVR_UNKNOWN							= -1999,				/* Mask For Unknown DLL Errors */

        
		HTERR_DRVR_DIAG								= -1600,                /* Hardware Diagnostic Status Error Code Base */
        HTERR_DRVR_DIAG_DLC                         = -1601,                /* Diagnostic cartridge phantom circuit diagnostic failed */
        HTERR_DRVR_DIAG_DLC_1X_XMIT                 = -1602,                /* Transmit Fail 1X Termination */
        HTERR_DRVR_DIAG_DLC_4X_CHNG                 = -1603,                /* Sync Change Error With SBRD 4X Termination */
        HTERR_DRVR_DIAG_DLC_4X_XMIT                 = -1604,                /* Transmit Error With SBRD 4X Termination */
        HTERR_DRVR_DIAG_DLC_BRK                     = -1605,                /* Failed Full Set/Clear With [b+] And [Ign] SBRD Conditioner Falut Detection */
        HTERR_DRVR_DIAG_EE                          = -1606,                /* EE diagnostic error */
        HTERR_DRVR_DIAG_EE_ERASE                    = -1607,                /* Error Erasing EEPROM A Sector */        //Same As DLC1 Chip
        HTERR_DRVR_DIAG_EE_READ                     = -1608,                /* Error Reading EEPROM A Sector For Erase Check */
        HTERR_DRVR_DIAG_EE_VFY_00                   = -1609,                /* Failed EEPROM Verify 0x00/Data/Address Test */
        HTERR_DRVR_DIAG_EE_VFY_55                   = -1610,                /* Failed EEPROM Verify 0x55/Data/Address Test */
        HTERR_DRVR_DIAG_EE_VFY_AA                   = -1611,                /* Failed EEPROM Verify 0xAA/Data/Address Test */
        HTERR_DRVR_DIAG_EE_VFY_FF                   = -1612,                /* Failed EEPROM Verify 0xFF/Data/Address Test */
        HTERR_DRVR_DIAG_EE_WRITE                    = -1613,                /* Error Writing EEPROM A Sector With Erase Value */
        HTERR_DRVR_DIAG_FLS                         = -1614,                /* FLS diagnostic error */
        HTERR_DRVR_DIAG_FLS_ERASE                   = -1615,                /* Failed FLASH Erase */
        HTERR_DRVR_DIAG_FLS_ID                      = -1616,                /* FLASH Not Blank For ID Read */
        HTERR_DRVR_DIAG_FLS_PG_0_3                  = -1617,                /* Failed Program/Read For FLASH Page 0-3 */
        HTERR_DRVR_DIAG_FLS_PG_4_7                  = -1618,                /* Failed Program/Read For FLASH Page 4-7 */
        HTERR_DRVR_DIAG_FLS_PG_8_B                  = -1619,                /* Failed Program/Read For FLASH Page 8-B */
        HTERR_DRVR_DIAG_FLS_PG_C_F                  = -1620,                /* Failed Program/Read For FLASH Page C-F */
        HTERR_DRVR_DIAG_FLS_PRGM_55                 = -1621,                /* Failed FLASH Program 0x55 Pattern */
        HTERR_DRVR_DIAG_FLS_PRGM_AA                 = -1622,                /* Failed FLASH Program 0xAA Pattern */
        HTERR_DRVR_DIAG_J1850                       = -1623,                /* J1850 diagnostic error */
        HTERR_DRVR_DIAG_KEY                         = -1624,                /* key On diagnostic error */
        HTERR_DRVR_DIAG_KEY_DOWN                    = -1625,                /* Key Not Pressed */
        HTERR_DRVR_DIAG_KEY_NO                      = -1626,                /* Key Not Pressed */
        HTERR_DRVR_DIAG_KEY_UP                      = -1627,                /* Key Pressed Down/Key Still Pressed SBRD */
        HTERR_DRVR_DIAG_KEY_YES                     = -1628,                /* Key Pressed */
        HTERR_DRVR_DIAG_VOLTAGE                     = -1629,                /* Failed Reference Voltage Test */

        HTERR_DRVR_DIAG_UNKNOWN                     = -1699,                /* Mask For Unknown Diagnostic Status Error */


		HTERR_MEM									= -2000,				/* Memory Error Code Base */
		HTERR_MEM_ALLOC								= -2001,				/* Failed To Allocate Memory For Device */
		HTERR_MEM_FREE								= -2002,				/* Failed To Free Memory From Device */
		HTERR_MEM_BUFFER_FULL						= -2003,				/* Memory Buffer Is Full */
		HTERR_MEM_OVERFLOW							= -2004,				/* Memory Buffer Has Overflowed */
		HTERR_MEM_BUFFER_EMPTY						= -2005,				/* Memory Buffer Is Empty */

		HTERR_MEM_TYPE								= -2006,				/* Incorrect memory type specified */
		HTERR_MEM_NO_BUFFER							= -2007,				/* Buffer not allocated for memory type */
		HTERR_MEM_SIZE								= -2008,				/* Incorrect memory size */
		HTERR_MEM_ERASE								= -2009,				/* Erase error block */
		HTERR_MEM_PRGM								= -2010,				/* Program error block */
		HTERR_MEM_READ								= -2011,				/* Read error block */

		HTERR_MEM_UNKNOWN							= -2499,				/* Mask For Unknown Memory Error */


		HTERR_TIMER									= -2500,                /* Timer Error Code Base */
		HTERR_TIMER_SETUP							= -2501,                /* Failed To Setup Timer Resolution */

		HTERR_TIMER_UNKNOWN							= -2999,                /* Mask For Unknown Timer Error */


		HTERR_FILE									= -3000,				/* File Error Code Base */
		HTERR_FILE_OPEN								= -3001,				/* Failed To Open File Object For Access */
		HTERR_FILE_CLOSE							= -3002,				/* Failed To Close File Object */
		HTERR_FILE_READ								= -3003,				/* Failed To Read From File Object */
		HTERR_FILE_WRITE							= -3004,				/* Failed To Write From File Object */
		HTERR_FILE_DELETE							= -3005,				/* Failed To Delete File Object */
		HTERR_FILE_CREATE							= -3006,				/* Failed To Create File Object */
		HTERR_FILE_OVERSIZE							= -3007,				/* Writting To File Object Exceeds MAXSIZE */
		HTERR_FILE_UNDERSIZE						= -3008,				/* Reading From File Object Exceeds EOF */
		HTERR_FILE_EMPTY							= -3009,				/* File Object Is Empty */
		HTERR_FILE_FULL								= -3010,				/* File Object Full, Unable To Write More Data */
		HTERR_FILE_NAME								= -3011,				/* Invalid File Object Name */

		HTERR_FILE_UNKNOWN							= -3499,				/* Mask For Unknown File Error */


		HTERR_DEV									= -3500,				/* Controller Error Code Base */
		HTERR_DEV_TYPE								= -3501,				/* Operation Not Supported On Device Type */

		HTERR_DEV_UNKNOWN							= -3999,				/* Mask For Unknown Controller Error */


		HTERR_ERR_MAX								= -2147483647
   }
}
