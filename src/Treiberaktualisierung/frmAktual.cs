/*
 * Copies updated program files from the folder this executable runs in over installed copies whose
 * locations come from the registry. The constructor reads the install paths through ReadRegistry,
 * records its own folder as the copy source, fixes the mode to the card-reader file set and labels
 * the window. When the update button is clicked, ButGo_Click maps the mode to up to four target
 * paths and derives each source from its target's file name. It hands every source that exists to
 * MyFileCopy, which renames the old target to a timestamped backup before copying. In card-reader
 * mode a default XML settings file is written if none exists, and the form closes only when no
 * copy failed.
 */
using System;
using System.Data;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.IO;
using System.Reflection;
using Microsoft.Win32;

namespace Treiberaktualisierung
{
    public partial class frmAktual : Form
    {
        public frmAktual()
        {
            InitializeComponent();

            // ActType starts as nothing while the registry is read. A few lines below it is
            // overwritten with CardReader, so the mode never depends on the registry values.
            ActType = ETC_Command.nothing;
            // Fills sCardReader, sTachoCard and sCardreaderTool, using the built-in default paths
            // where the registry gives nothing.
            ReadRegistry();

            sWorkPath = System.IO.Path.GetDirectoryName
                (System.Reflection.Assembly.GetExecutingAssembly().Location);
            // The trailing separator lets ButGo_Click build source paths by plain concatenation;
            // for example, "D:\Setup" becomes "D:\Setup\", and a file name then gives
            // "D:\Setup\Reader.exe".
            sWorkPath = sWorkPath + System.IO.Path.DirectorySeparatorChar;

            ActType = frmAktual.ETC_Command.CardReader;
            // ButGo_Click checks for this path in card-reader mode, and MakeCardReaderSettings
            // writes the file there.
            sSettingsFile = @"C:\GARTENIA\Daten\Settings\Card-Reader.xml";

            string sTxt1 = this.Text ;
            string sTxt2 = "";
            // Adds a per-mode suffix to the window title. Because ActType was just set to
            // CardReader, that branch is the one taken. Modes without a case of their own, such as
            // TachoCard, keep the plain title.
            switch (ActType)
            {
                case ETC_Command.nothing:
                    {
                        sTxt2 = sTxt1;
                        break;
                    }

                case ETC_Command.CardReader:
                    {
                        sTxt2 = sTxt1 + " GARTENIA-CardReader";
                        break;
                    }

               
                case ETC_Command.TachoScan:
                    {
                        sTxt2 = sTxt1 + " GARTENIA-TachoScan";
                        break;
                    }

                case ETC_Command.LicenceMonitor:
                    {
                        sTxt2 = sTxt1 + " GARTENIA-LicenceMonitor";
                        break;
                    }

               
                case ETC_Command.KeyDownload:
                    {
                        sTxt2 = sTxt1 + " GARTENIA-KeyDownload";
                        break;
                    }

                default:
                    {
                        sTxt2 = sTxt1;
                        break;
                    }
            }
            this.Text = sTxt2;
        }

        ~frmAktual()
        {

        }

        private void ButExit_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Selects which set of files an update covers. Only CardReader, TachoScan, LicenceMonitor
        /// and KeyDownload get target paths in ButGo_Click; the other values lead to no copy at
        /// all.
        /// </summary>
        public enum ETC_Command: byte
        {
            nothing = 0,
            CardReader = 1,
            TachoCard = 2,
            TachoScan = 3,
            LicenceMonitor = 4,
            LicenceInfo = 5,
            KeyDownload = 6
        }

        private ETC_Command ActType;

        /// <summary>
        /// Installed file paths that serve as copy targets. An empty string means there is no
        /// target, and ButGo_Click skips it through its Length checks.
        /// </summary>
        private string sCardReader = "";
        private string sTachoCard = "";
        private string sCardreaderTool = "";
        private string sTachoScan = "";
        private string sLicenceMonitor = "";
        private string sLicenceInfo = "";
        private string sCollectionFile = "";
        private string sModuleDefFile = "";
        private string sKeyDownload = "";
        private string sWorkPath = "";
        private string sSettingsFile = "";

        /// <summary>
        /// Resolves each installed executable path in order: the native registry key first, then
        /// the Wow6432Node key under which 32-bit software is registered on 64-bit Windows, and
        /// finally the hard-coded default path. The tool path is derived last because it depends on
        /// sCardReader. The method always returns 1.
        /// </summary>
        int ReadRegistry()
        {
            int iRetWert = 0;
            string sRetVal = "";
            string sKey1 = "";
            string sKey2 = "";
            string sValueName = "";
            string sDefault = "";

            //Treiber
            sKey1 = "HKEY_LOCAL_MACHINE\\SOFTWARE\\GARTENIA\\GARTENIA-CardReader";
            sKey2 = "HKEY_LOCAL_MACHINE\\SOFTWARE\\Wow6432Node\\GARTENIA\\GARTENIA-CardReader";
            sValueName = "ExeName";
            sDefault = @"C:\Program Files (x86)\DAKO\GARTENIA-CardReader\GARTENIA-CardReader.exe";
            try
            {
                // Registry.GetValue returns null only when the key itself is missing; a missing
                // ExeName value under an existing key yields sDefault directly. A null result is
                // therefore what triggers the Wow6432Node lookup.
                sRetVal = (string)Microsoft.Win32.Registry.GetValue(sKey1, sValueName , sDefault);
                if (sRetVal == null)
                {
                    sRetVal = (string)Microsoft.Win32.Registry.GetValue(sKey2, sValueName, sDefault);
                }
                if (sRetVal == null)
                {
                    sCardReader = sDefault;
                }
                else
                {
                    sCardReader = sRetVal;
                }
            }
            catch (Exception exp)
            {
                // If the registry read throws, the target falls back to the default path, and the
                // exception message stays only in the local sRetVal.
                sRetVal = exp.Message;
                sCardReader = sDefault;
            }

            sKey1 = "HKEY_LOCAL_MACHINE\\SOFTWARE\\GARTENIA\\GARTENIA-TachoCard2";
            sKey2 = "HKEY_LOCAL_MACHINE\\SOFTWARE\\Wow6432Node\\GARTENIA\\GARTENIA-TachoCard2";
            sValueName = "ExeName";
            sDefault = @"C:\Program Files (x86)\DAKO\GARTENIA-TachoCard2\GARTENIA-TachoCard.exe";
            try
            {
                sRetVal = (string)Microsoft.Win32.Registry.GetValue(sKey1, sValueName, sDefault);
                if (sRetVal == null)
                {
                    sRetVal = (string)Microsoft.Win32.Registry.GetValue(sKey2, sValueName, sDefault);
                }
                if (sRetVal == null)
                {
                    sTachoCard = sDefault;
                }
                else
                {
                    sTachoCard = sRetVal;
                }
            }
            catch (Exception exp)
            {
                sRetVal = exp.Message;
                sTachoCard = sDefault;
            }

            // Places the tool next to the card-reader executable; for example,
            // "C:\Apps\Reader\Reader.exe" gives "C:\Apps\Reader\CardReaderTool.exe".
            sCardreaderTool = System.IO.Path.GetDirectoryName(sCardReader)  + System.IO.Path.DirectorySeparatorChar  + "CardReaderTool.exe";

            
            iRetWert = 1;
            return iRetWert;
        }

        private void ButGo_Click(object sender, EventArgs e)
        {
            string sQuelle1 = "";
            string sQuelle2 = "";
            string sQuelle3 = "";
            string sQuelle4 = "";
            string sZiel1 = "";
            string sZiel2 = "";
            string sZiel3 = "";
            string sZiel4 = "";
            int iFehler = 0;

            // Chooses up to four targets for the mode. With nothing, all targets stay empty and no
            // file is copied.
            switch (ActType)
            {
                case ETC_Command.CardReader:
                    {
                        sZiel1 = sCardReader;
                        sZiel2 = sTachoCard;
                        sZiel3 = sCardreaderTool;
                        break;
                    }
                case ETC_Command.TachoScan:
                    {
                        sZiel1 = sTachoScan;
                        break;
                    }

                case ETC_Command.LicenceMonitor:
                    {
                        sZiel1 = sLicenceMonitor;
                        sZiel2 = sLicenceInfo;
                        sZiel3 = sCollectionFile;
                        sZiel4 = sModuleDefFile;
                        break;
                    }

                case ETC_Command.KeyDownload:
                    {
                        sZiel1 = sKeyDownload;
                        break;
                    }

                case ETC_Command.nothing:
                    {
                        break;
                    }
            }

            // Each source is the target's file name inside this executable's folder; for example,
            // target "C:\Apps\Reader\Reader.exe" with sWorkPath "D:\Setup\" gives
            // "D:\Setup\Reader.exe".
            if (sZiel1.Length > 0)
            {
                string SNameOhnePfad = System.IO.Path.GetFileName(sZiel1);
                sQuelle1 = sWorkPath + SNameOhnePfad;
            }
            if (sZiel2.Length > 0)
            {
                string SNameOhnePfad = System.IO.Path.GetFileName(sZiel2);
                sQuelle2 = sWorkPath + SNameOhnePfad;
            }
            if (sZiel3.Length > 0)
            {
                string SNameOhnePfad = System.IO.Path.GetFileName(sZiel3);
                sQuelle3 = sWorkPath + SNameOhnePfad;
            }
            if (sZiel4.Length > 0)
            {
                string SNameOhnePfad = System.IO.Path.GetFileName(sZiel4);
                sQuelle4 = sWorkPath + SNameOhnePfad;
            }

            // A source file that is missing is skipped silently and is not counted as an error.
            if (sQuelle1.Length > 0)
            {
                if (System.IO.File.Exists(sQuelle1))
                {
                    // MyFileCopy returns 0 or -1, so iFehler becomes negative as soon as any copy
                    // fails; two failures, for example, give -2.
                    iFehler += MyFileCopy(sQuelle1, sZiel1, 0);
                }
            }
            if (sQuelle2.Length > 0)
            {
                if (System.IO.File.Exists(sQuelle2))
                {
                    iFehler += MyFileCopy(sQuelle2, sZiel2, 0);
                }
            }
            if (sQuelle3.Length > 0)
            {
                if (System.IO.File.Exists(sQuelle3))
                {
                    iFehler += MyFileCopy(sQuelle3, sZiel3, 0);
                }
            }

            if (sQuelle4.Length > 0)
            {
                if (System.IO.File.Exists(sQuelle4))
                {
                    iFehler += MyFileCopy(sQuelle4, sZiel4, 0);
                }
            }

            // Runs whether or not the copies succeeded. An existing settings file is left
            // untouched.
            if (ActType == ETC_Command.CardReader)
            {
                if (!System.IO.File.Exists(sSettingsFile))
                {
                    MakeCardReaderSettings();
                }
            }

            //kein Erfolg, wenn ein Kopieren fehlgeschlagen ist
            if (iFehler < 0)
            {
                return;
            }

            MessageBox.Show("Treiberaktualisierung erfolgreich ausgeführt.", "Treiberaktualisierung", MessageBoxButtons.OK, MessageBoxIcon.Information);

            // After success the form closes through the exit handler. After a failure the method
            // has already returned, so the form stays open.
            ButExit_Click(sender, new EventArgs());
        }

        

       /// <summary>
       /// Copies sQuelle to sZiel after renaming any existing sZiel to a backup in the same folder.
       /// It returns 0 when the copy is done or skipped. It returns -1 when the copy throws, after
       /// showing the error message to the user. With iDel set to 1 it also deletes the source once
       /// both files exist; ButGo_Click always passes 0.
       /// </summary>
       int MyFileCopy(string sQuelle , string sZiel , int iDel)
        {
            int iRetWert = 0;
            string sFehler = "";

            if (sQuelle.Length > 0 && sZiel.Length > 0)
            {
                if (System.IO.File.Exists(sQuelle))
                {
                    string sBakName;
                    // A target whose path contains "CardReaderTool" after its first character is
                    // copied even if it does not exist yet. Every other target is replaced only if
                    // it already exists; otherwise the method returns 0 without copying.
                    if ((sZiel.IndexOf("CardReaderTool") > 0))
                    {
                        if (System.IO.File.Exists(sZiel))
                        {
                            // The backup name is "B", then the yyyyMMddhhmmss timestamp, then "_"
                            // and the original file name. Renaming the old file frees the target
                            // name before File.Copy writes the new file.
                            sBakName = System.IO.Path.GetDirectoryName(sZiel) + System.IO.Path.DirectorySeparatorChar + "B" + System.DateTime.Now.ToString("yyyyMMddhhmmss") + "_" + System.IO.Path.GetFileName(sZiel);
                            if (System.IO.File.Exists(sZiel))
                            {
                                System.IO.File.Move(sZiel, sBakName);
                            }
                        }
                    }
                    else
                    {
                        if (System.IO.File.Exists(sZiel))
                        {
                            sBakName = System.IO.Path.GetDirectoryName(sZiel) + System.IO.Path.DirectorySeparatorChar + "B" + System.DateTime.Now.ToString("yyyyMMddhhmmss") + "_" + System.IO.Path.GetFileName(sZiel);
                            if (System.IO.File.Exists(sZiel))
                            {
                                System.IO.File.Move(sZiel, sBakName);
                            }
                        }
                        else
                        {
                            return iRetWert;
                        }
                    }

                    // Only the copy and the optional delete are guarded. Their exception message
                    // is collected in sFehler and reported below.
                    try
                    {
                        System.IO.File.Copy(sQuelle, sZiel, true);
                        if (iDel == 1)
                        {
                            //falls Quelle und Ziel existieren
                            if (System.IO.File.Exists(sQuelle) && System.IO.File.Exists(sZiel))
                            {
                                System.IO.File.Delete(sQuelle);
                            }
                         }
                    }
                    catch (Exception excp)
                    {
                        sFehler = excp.Message;
                    }

                }
            }

            // A non-empty message means the copy step threw. The user sees the message box, and
            // the caller receives -1.
            if (sFehler.Length > 0)
            {
                MessageBox.Show("Treiberaktualisierung fehlgeschlagen:\r\n" + sFehler, "Treiberaktualisierung", MessageBoxButtons.OK, MessageBoxIcon.Error);
                iRetWert = -1;
                sFehler = "";
            }

            return iRetWert;
        }

        /// <summary>
        /// Builds a fixed XML document whose root carries today's date as dd.MM.yyyy and holds
        /// version, card-file and card-type elements. It then creates the folder chain and replaces
        /// sSettingsFile with the document. It always returns 0, and exceptions from the file
        /// system are not caught here.
        /// </summary>
        int MakeCardReaderSettings()
        {
            int iRetWert = 0;

            System.Text.StringBuilder strManDatXML;
            strManDatXML = new System.Text.StringBuilder();

            //1. Header erzeugen
            //=========================
            strManDatXML.Append("<?xml version='1.0' encoding='utf-8'?>");
            strManDatXML.Append("\r\n");
            strManDatXML.Append("<CardReaderDN Status='New' generated='" + System.DateTime.Now.ToString("dd.MM.yyyy") + "'>");
            strManDatXML.Append("\r\n");
            strManDatXML.Append("    <Version Ab='3.0.1.2'>Angewand ab Version 3.0.1.2 </Version>");
            strManDatXML.Append("\r\n");
            strManDatXML.Append("    <CardFile Type='1'> 0=DLC-File ohne Auswahlmoeglichkeit 1= DLC-File 2=DDD-File 3=DLC+DDD-File </CardFile>");
            strManDatXML.Append("\r\n");
            strManDatXML.Append("    <CardType Type='3'> 1 = 1.Generation 2 = 1.Generation 3 = 1+2.Generation </CardType>");
            strManDatXML.Append("\r\n");
            strManDatXML.Append("</CardReaderDN>");
            

            
            //Verzeichnis anlegen
            //===========================
            if (!System.IO.Directory.Exists(@"C:\GARTENIA"))
            {
                System.IO.Directory.CreateDirectory(@"C:\GARTENIA");
            }
            if (!System.IO.Directory.Exists(@"C:\GARTENIA\Daten"))
            {
                System.IO.Directory.CreateDirectory(@"C:\GARTENIA\Daten");
            }
            if (!System.IO.Directory.Exists(@"C:\GARTENIA\Daten\Settings"))
            {
                System.IO.Directory.CreateDirectory(@"C:\GARTENIA\Daten\Settings");
            }

            //loeschen falls schon vorhanden
            //==========================
            if (System.IO.File.Exists(sSettingsFile))
            {
                // Deleting the old file first makes the following write a full replacement.
                System.IO.File.Delete(sSettingsFile);
            }
            //und schreiben
            //=============
            System.IO.File.WriteAllText(sSettingsFile, strManDatXML.ToString());
            

            return iRetWert;
        }

        private void pictureBox1_Click(object sender, EventArgs e)
        {

        }

       
        
        }

    }
