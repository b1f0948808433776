using System;
using System.Threading;
using Ixledor;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using System.Web;
using System.IO.Compression;
using Ionic.Zip;
using log4net;

namespace Ixledor.Help.LogGen
{
	public class Generator
	{
		private delegate void WorkHandler();

		private static object thisLock = new object();

		public delegate void StartHandler();
		public delegate void EndHandler(bool Cancelled);
        public delegate void PercentHandler(int Percent);
        public delegate void TextHandler(string Message);

		protected static readonly ILog log = LogManager.GetLogger(typeof(Generator));

        private static string lastLogFileLocation = null;
        public static string LastLogFileLocation
        {
            get { return Generator.lastLogFileLocation; }
            set
            {
                // Any non-empty value stamps the current time, and null or empty clears
                // LastLogFileCreation.
                Generator.lastLogFileLocation = value;
                if (String.IsNullOrEmpty(Generator.lastLogFileLocation))
                    Generator.lastLogFileCreation = null;
                else
                    Generator.lastLogFileCreation = DateTime.Now;
            }
        }

        private static DateTime? lastLogFileCreation = null;
        public static DateTime? LastLogFileCreation
        {
            get { return Generator.lastLogFileCreation; }
        }

		/// <summary>
        /// Opens a SaveDialogBox file and makes a compressed log file out of all the latest logs.
		/// The file is generated in the background. 
		/// </summary>
		public static void CreateLog()
		{
			try
			{
                // this thread for the gui stuff, then starts a new worker thread for the actual saving and compression
				ThreadStart dialogWork = delegate()
				{
					try
					{
                        // create the save file dialog and set the default path
                        SaveFileDialog saveDialog = new SaveFileDialog();
                        saveDialog.DefaultExt = ".clg";
                        saveDialog.Filter = "Ixledor log generator files (*.clg)|*.clg";
                        // Spaces are stripped from the theme name, so a short name "Abc Def" and
                        // user "user1" give "AbcDef_Logs_user1.clg".
                        saveDialog.FileName = ThemeProvider.GetTheme().NameShort.Replace(" ", String.Empty) + "_Logs_" + Environment.UserName + ".clg";

                        // show the dialog
                        DialogResult result = saveDialog.ShowDialog();
						switch (result)
						{
							// Only OK or Yes goes on; cancelling or closing the dialog writes
							// nothing.
							case DialogResult.Yes:
							case DialogResult.OK:
                                {
                                    // create the progress bar window
                                    ProgressView progressView = new ProgressView();

                                    generateLogFile(saveDialog.FileName
                                        , new StartHandler(progressView.showForm)
                                        , new EndHandler(progressView.closeForm)
                                        , new TextHandler(progressView.setProgressText)
                                        , new PercentHandler(progressView.setProgressValue));
                                }
								break;
						}
						saveDialog.Dispose();
					}
					catch (Exception ex)
					{
						// An exception left unhandled on this plain thread would end the whole
						// process, so it is reported here instead.
						Errors error = new Errors { errorText = "Error occured generating log file", errorCode = 3473981442u };
						ErrorReporter.LogError(error, "IxledorHelp.Generator.CreateLog", log, ex);
					}
				};
				// The dialog runs on its own thread, so CreateLog returns at once and the caller
				// never waits for the user.
				Thread dialogThread = new Thread(dialogWork);
				// SaveFileDialog needs a single-threaded apartment, so without this ShowDialog
				// throws on the new thread.
				dialogThread.SetApartmentState(ApartmentState.STA);
				dialogThread.Start();
			}
			catch (Exception e)
			{
				Errors error = new Errors { errorText = "Error occured generating log file", errorCode = 3473981442u };
				ErrorReporter.LogError(error, "IxledorHelp.Generator.CreateLog", log, e);
			}
		}

		private static string Compress(string text)
		{
			string s = "";
			byte[] msg = new System.Text.UTF8Encoding().GetBytes(text);
			using (MemoryStream ms = new MemoryStream())
			{
				using (DeflateStream deflate = new DeflateStream(ms, CompressionMode.Compress, true))
				{
					deflate.Write(msg, 0, msg.Length);
					deflate.Close();

					byte[] b = new byte[ms.Length];
					ms.Seek(0, SeekOrigin.Begin);
					ms.Read(b, 0, (int)ms.Length);

                    for (int x=0;x<b.Length;x++)
                    {
                        int temp = b[x];
                        temp = (0x98 ^ temp); //98 = 10011000
                        b[x] = (byte)temp;
                    }

					s = Convert.ToBase64String (b);
				}
			}
			return s;
		}


        private static void bw_DoWork(object sender, DoWorkEventArgs e)
        {
        }

        private static void bw_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
        }

        /// <summary>
        /// Start generating the log
        /// </summary>
        public static void generateLogFile(string logFileName, StartHandler genStart, EndHandler genEnd, TextHandler progressText, PercentHandler progressPercent)
        {
            BackgroundWorker worker = new BackgroundWorker();
            // BackgroundWorker catches an exception thrown here and still raises
            // RunWorkerCompleted, so genEnd is called on failure too.
            worker.DoWork += delegate(object sender, DoWorkEventArgs e)
            {
                // fetch the file list to compress
                string[] files = LogGenFileList.getFilesList();
                
                // compress the log file
                using (ZipFile zipFile = new ZipFile())
                {
                    // An empty directory path puts every file at the root of the archive.
                    zipFile.AddFiles(files, string.Empty);
                    zipFile.Save(logFileName);
                }
            };
            worker.RunWorkerCompleted += delegate (object sender, RunWorkerCompletedEventArgs e)
            {
                genEnd(e.Cancelled);
                if (e.Error != null)
                {
                    Errors error = new Errors { errorText = "Error occured generating log file", errorCode = 3473981442u };
                    ErrorReporter.Report(error, "IxledorHelp.Generator.generateLogFile", log, e.Error);
                }
            };

            // The progress window is shown before the work starts, and genEnd closes it when the
            // worker completes. The calling thread (the save dialog's) may end without a message
            // loop, so the worker is started outside its context and completes on a pool thread.
            genStart();
            SynchronizationContext caller = SynchronizationContext.Current;
            SynchronizationContext.SetSynchronizationContext(null);
            worker.RunWorkerAsync();
            SynchronizationContext.SetSynchronizationContext(caller);
        }
	}
}
