/*
 * Connects to a local guardx server through one shared client object and forwards mail scanning,
 * settings, logging and product text requests to it. The constructor fills the public settings
 * fields from the server, then builds a Specification that reads product and contact strings over
 * the same client, then loads the language file. IsSpam and IsInfected send message content to the
 * server and turn its answer into a spam level or an infected flag. Any status other than RV_OK
 * gives the "clean" answer. CheckPermissions fetches the settings again on each call and decides
 * whether scanning may run at all.
 */
using System;
using mguardxlib;

namespace MelveTro
{
    class Engine //: CEngine
	{
        #region Constants

        const uint ApplicationType = 16387;       // define from guardx.h: #define APPLICATION_TYPE_OUTLOOK2000 16387 //0x4003
        const string HostName = ".";        // name of the pipe server(here we are connecting ourselves, the name should be the domain)
		#endregion

		#region Variables

        /// <summary>
        /// Built once in the constructor from the shared client; GetProductName and GetHomepage
        /// read from it.
        /// </summary>
        Specification specification;



        /// <summary>
        /// Field initializers run before the constructor body, so the pipe client exists before
        /// LoadSettings and Specification use it.
        /// </summary>
        CMGuardxClientComm pipeClient = new CMGuardxClientComm(ApplicationType, HostName);
        #endregion

		#region Constructor
        public Engine()
        {
            // The result is ignored here; CheckPermissions calls LoadSettings again and stops when
            // it fails.
            LoadSettings();
            // Specification fetches its strings through this same client right away.
            specification = new Specification(ref pipeClient);
            guardxcslib.CLanguage.LoadLanguageFile();

        }
		#endregion

		#region Public Methods
        #region Scan functions

        public enum ESpamLevel
        {
            keNoSpam,
            kePossibleSpam,
            keIsSpam

        }
        /// <summary>
        /// The server returns a number that is mapped to a level: 0 or less gives keNoSpam, 1 gives
        /// kePossibleSpam, and anything above 1 gives keIsSpam (for example, 3 gives keIsSpam).
        /// </summary>
        public void IsSpam(string header, string textBody, string htmlBody, MailInfo mailInfo, out ESpamLevel spamLevel)
        {
            // An out parameter must be set on every path, so a failed call still reports keNoSpam.
            spamLevel = ESpamLevel.keNoSpam;

            int spamvalue = 0;

            CMStdReturnValue ret = pipeClient.ScanSpamCommand(header, textBody, htmlBody,mailInfo.m_subject,mailInfo.m_From,mailInfo.m_To,mailInfo.dwMsgID, ref spamvalue).Value;
            if (ret == CMStdReturnValue.RV_OK)
            {
                if (spamvalue == 1)
                    spamLevel = ESpamLevel.kePossibleSpam;
                else if (spamvalue > 1)
                	spamLevel = ESpamLevel.keIsSpam;               
            }


            
        }
        /// <summary>
        /// data must not be null, because data.Length is read before the call. The result is true
        /// only when the call returns RV_OK and the server sets the flag.
        /// </summary>
        public bool IsInfected(string fileName, string from, string subject, byte[] data)
		{
			bool virusFound = false;

            CMStdReturnValue ret = pipeClient.ScanEmailCommand( fileName,
			                                                 	from,
			                                                 	subject,
			                                                 	data,
			                                                 	data.Length,
			                                                 	ref virusFound).Value;
            // Any other status returns false, the same answer as a clean attachment.
            if (ret == CMStdReturnValue.RV_OK)
            {
                return virusFound;
            }
            else
                return false;


		}

        #endregion
        #region other functions
        /// <summary>
        /// The checks run in order: load the settings, then the license flag, then the scan
        /// switches. Settings are fetched fresh on each call, so server-side changes apply to the
        /// next message.
        /// </summary>
        public bool CheckPermissions()
		{
			if(!LoadSettings())
			{
				Log("Could not load configuration", CMLogType.MLOG_ALERT);
				return false; // quit program
			}
			else if(!bScanningAllowed)
			{
                Log("No license available, scanning not allowed", CMLogType.MLOG_INFO);
				return false; // quit program
            }
			// Only one of the two switches has to be on. For example, email scanning on with the
			// spam check off still returns true.
			if (!_mapiSetting.m_bScanEmail && !_mapiSetting.m_bSpamCheck)
			{
				Log("ignore email (scanemail and scanspam is disabled)", CMLogType.MLOG_ALERT);
				return false;
			}

			return true;
		}


       
//////////////////////////log function/////////////////////////////////
        public void  Log(string msg, CMLogType logType)
        {
            // The log type is sent as its numeric value, and every message gets the same prefix.
            pipeClient.Log((uint)logType, "[OUTLOOK] "+msg);
        }

        
        public string GetString(guardxcslib.vuText id)
        {
            return guardxcslib.CLanguage.Get(id);
        }

        /// <summary>
        /// If the constructor's fetch failed, reading this property retries it.
        /// </summary>
        public string GetProductName()
        {
            return specification.ProductName;
        }

        public string GetHomepage()
        {
            return specification.ContactHomepage;
        }
        #endregion
        #endregion

        #region Private Methods

        /// <summary>
        /// The ref arguments point straight at fields inside _mapiSetting, so the server writes
        /// into the stored struct in place. bCloseWindow and bScanningAllowed are filled by the
        /// same call.
        /// </summary>
        bool LoadSettings()
		{
            // An enum field can't be passed as ref int, so the action arrives in this local and is
            // converted on success.
            int spamaction = 0;



            CMStdReturnValue ret = pipeClient.GetMAPISettingsCommand(ref _mapiSetting.m_bSaveToQu, ref _mapiSetting.m_bScanEmail, ref _mapiSetting.m_bShowScanWindow, ref _mapiSetting.m_dwBuildNr,
                    ref _mapiSetting.m_dwVdbDate, ref _mapiSetting.m_dwDisclaimerR, ref _mapiSetting.m_dwDisclaimerS, ref _mapiSetting.m_bSpamCheck, ref spamaction, ref bCloseWindow, ref bScanningAllowed).Value;
            if (ret == CMStdReturnValue.RV_OK)
            {
                // 0, 1 and 2 map to keNoAction, keActionMark and keActionMove. Other numbers
                // become unnamed enum values, with no exception.
                _mapiSetting.m_dwSpamAction = (ESpamAction)spamaction;
                return true;
            }
            else
                return false;

           



		}

        #endregion
        public enum ESpamAction
        {
            keNoAction,
            keActionMark,
            keActionMove
        }

        public struct MailInfo
        {
            public string m_subject;
            public string m_From;
            public string m_To;
            public int dwMsgID;
        }
        /// <summary>
        /// Holds the product and contact strings from the server. _initialized records whether the
        /// last fetch succeeded, and each property getter fetches again until one does.
        /// </summary>
        public class Specification
        {
            string _productName;            // Product name
            string _contactHomepage;        // Vendor Webpage url
            #region never used variables
            String ProductType;
            String ProductSubType;
            String ContactName;
            String ContactOffice;
            String ContactAdress;
            String ContactPhone;
            String ContactMail;
            String ContactCost;
            String ContactVirushotline;
            Boolean IsScanningAllowedWithoutLicense;              // Do not stop scanning if no license was found

            String ContactWebshop;
            string LicenseRequiredPageUrl;
            string VirusFoundPageUrl;
            Boolean IsRightToLeft;              // Tells us, whether we use a script language that is aligned from right to left
            String AnalysisLab;
            #endregion

            CMGuardxClientComm _clientCom;
            public string ProductName
            {
                get
                {
                    if (!_initialized)
                        Initialize();

                    return _productName;
                }
            }

            public string ContactHomepage
            {
                get
                {
                    if (!_initialized)
                        Initialize();

                    return _contactHomepage;
                }
            }

            /// <summary>
            /// This initializer runs before the constructor body, so the Initialize call there
            /// decides the final value.
            /// </summary>
            bool _initialized = false;
            public Specification(ref CMGuardxClientComm pipeCommands)
            {
                _clientCom = pipeCommands;
                Initialize();

            }

            void Initialize()
            {
                // Each retry overwrites all the fetched fields at once.
                _initialized = getSpecificationValue(this, ref _clientCom);
            }

            /// <summary>
            /// Takes the target instance explicitly and writes into its private fields by ref. It
            /// returns true only on RV_OK.
            /// </summary>
            public bool getSpecificationValue(Specification s, ref CMGuardxClientComm pipeCommands)
            {
                return (pipeCommands.GetSpecificationValueCommand(ref s._productName, ref s.ProductType, ref s.ProductSubType, ref s.ContactWebshop,
                                                                ref s.ContactAdress, ref s.ContactPhone, ref s._contactHomepage, ref s.ContactOffice,
                                                                ref s.ContactCost, ref s.ContactMail, ref s.ContactName, ref s.ContactVirushotline,
                                                                ref s.AnalysisLab, ref s.LicenseRequiredPageUrl, ref s.VirusFoundPageUrl, ref s._productName,
                                                                ref s.IsScanningAllowedWithoutLicense, ref s.IsRightToLeft).Value == CMStdReturnValue.RV_OK);
            }


        }



        /// <summary>
        /// A value type, so copying _mapiSetting out gives a snapshot that the next LoadSettings
        /// won't update.
        /// </summary>
        public struct MapiSetting
        {

            public bool m_bScanEmail;
            public bool m_bSaveToQu;
            public int m_dwDisclaimerR;
            public int m_dwDisclaimerS;
            public bool m_bShowScanWindow;
            public int m_dwVdbDate;
            public int m_dwBuildNr;

            /* action to take for a spam mail */
            public ESpamAction m_dwSpamAction;
            public bool m_bSpamCheck;
            public float m_flspamlevel1;
            public float m_flspamlevel2;
        }

        public MapiSetting _mapiSetting;
        public bool bCloseWindow;
        public bool bScanningAllowed;
           
    }


}
