/*
 * Looks for a newer application version on a BackgroundWorker by running a state machine held in
 * _nextAction. The steps are search, fetching the read-me, download and the install hand-off. Each
 * remote step runs on its own thread, and the worker joins that thread before reading the state it
 * left. As a result, one step runs at a time and _activeThread points at it for KillOperation.
 * Error and processing events from the access object share the _canceled flag and the state with
 * those threads. When a step needs the user's answer, the loop stops and the completion handler
 * opens the update dialog. The static SearchForUpdates is the only way to create an instance.
 */
using BacEye.DynamicResources;
using SyveTor.StringTables;
using SyveTor.Views;
using SolreZo.WebUpdater;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Controls;

namespace SyveTor.Model
{
    public class Updater
    {
        /// <summary>
        /// The states of the loop in BackWorkDoWork. The loop ends on Cancel or Done; _endAction
        /// keeps the outcome, such as Error, Install or NoNewUpdate.
        /// </summary>
        enum EDoNextUpdateAction
        {
            Undef,
            Error,
            Errorhalt,
            NoNewUpdate,
            GetReadMe,
            AskInstall,
            Install,
            Askdownload,
            Download,
            Cancel,
            Done,
        }
        /// <summary>
        /// Carries data for the update dialog: the offered version, the read-me or info text, and
        /// the path of a locally present installer. Exc stays null until a downloaded installer has
        /// been confirmed.
        /// </summary>
        struct UpdaterDlgStruct
        {
            public readonly string NewVersion;
            public readonly string VersionDetail;
            public readonly string Exc;
            internal UpdaterDlgStruct(string nv, string detail, string ex)
            {
                NewVersion = nv;
                VersionDetail = detail;
                Exc = ex;
            }
        }

        /// <summary>
        /// Owns the outer loop. The search, read-me and download steps run on threads that it
        /// starts and joins.
        /// </summary>
        private BackgroundWorker _backWork;
        private string _actVersion;                 //version in this folder
        private string _repository;
        private string _login;
        private string _pwd;
        private string _versionFile;
        private string _updateSectionName;
        private UpdateVersionInfo _bacNetExplorerInf;
        private EDoNextUpdateAction _nextAction;
        private EDoNextUpdateAction _endAction;
        private UpdaterDlgStruct _updaterInfs;      //for what version and whole updatefile
        private bool _canceled;
        private CultureInfo _currentCulture;
        private bool _askByNothingNew;
        private bool _displayErrorMsg;
        private bool _isStartup;
        /// <summary>
        /// Static, so the installer path set by the Install state is available to InstallUpdate.
        /// SearchForUpdates and each new DoWork run reset it to null.
        /// </summary>
        private static string _exc;
        private bool _displayUpdateDlg;
        private string _infoText;
        /// <summary>
        /// Set only while a step thread runs, so KillOperation can abort it. It is null again once
        /// the join returns.
        /// </summary>
        private Thread _activeThread;
        private Project _currentProject;

        private Updater()
        {
        }

        /// <summary>
        /// Called by the access object on failure. It keeps the event message for the error box,
        /// sets the cancel flag and the Error state, and tells the access object to cancel. The
        /// loop lets Error win over the cancel flag, so the message is still shown.
        /// </summary>
        private void AccError(object sender, SvnUpdateErrorEventArgs e)
        {
            _infoText = e.Message;
            Exception innerException = e.Exception;
            StringBuilder messText = new StringBuilder();
            for (; innerException != null; innerException = innerException.InnerException)
            {
                messText.AppendLine(innerException.Message);
            }
            _canceled = true;
            _nextAction = EDoNextUpdateAction.Error;
            e.Cancel = _canceled;
        }

        /// <summary>
        /// Passes the shared cancel flag to every ongoing operation, so a cancel set elsewhere
        /// stops the current transfer.
        /// </summary>
        private void AccProcessing(object sender, SvnUpdateProcessingEventArgs e)
        {
            e.Cancel = _canceled;
        }

        private void KillOperation()
        {
            // Flag and state are set first, so the loop leaves even when no step thread is
            // running. From the loop's own states _activeThread is already null after the join, so
            // only these two lines take effect.
            _canceled = true;
            _nextAction = EDoNextUpdateAction.Cancel;
            if (_activeThread == null)
            {
                return;
            }
            _activeThread.Abort();
            _activeThread = null;
        }

        private void StartBackWork()
        {
            // The worker thread does not take the caller's UI culture. It is captured here and
            // reapplied in BackWorkDoWork, so the language-specific texts and the <lang> file
            // choice in GetDetail follow the user's language.
            _currentCulture = Thread.CurrentThread.CurrentUICulture;
            _backWork = new BackgroundWorker { WorkerReportsProgress = true, WorkerSupportsCancellation = true };
            _displayUpdateDlg = false;
            _backWork.DoWork += BackWorkDoWork;
            _backWork.RunWorkerCompleted += BackWorkRunWorkerCompleted;
            _backWork.RunWorkerAsync();
        }

        private void BackWorkDoWork(object sender, DoWorkEventArgs e)
        {
            // Each resource is read as a string, and a missing resource leaves null. The
            // connection settings must be ready before the access object is created with them.
            _exc = null;
            Thread.CurrentThread.CurrentUICulture = _currentCulture;
            _actVersion = UpdateConfig.Config.ApplicationVersion;
            object resource = ResourceProvider.Resources.UpdateRepository;
            _repository = resource != null ? resource.ToString() : null;
            resource = ResourceProvider.Resources.UpdateLogin;
            _login = resource != null ? resource.ToString() : null;
            resource = ResourceProvider.Resources.UpdatePwd;
            _pwd = resource != null ? resource.ToString() : null;
            resource = ResourceProvider.Resources.UpdateVersion;
            _versionFile = resource != null ? resource.ToString() : null;
            resource = ResourceProvider.Resources.UpdateSectionName;
            _updateSectionName = resource != null ? resource.ToString() : null;
            _canceled = false;
            using (SvnUpdateAccess acc = new SvnUpdateAccess(_repository, _login, _pwd))
            {
                acc.Error += AccError;
                acc.Processing += AccProcessing;

                // The search always runs first and sets the first state. Each pass of the loop
                // then runs one step, and that step writes the next state. Example: no local
                // installer goes GetReadMe, then Askdownload, then Cancel with the dialog flag
                // set.
                SearchTheUpdate(acc);
                while ((_nextAction != EDoNextUpdateAction.Cancel) && (_nextAction != EDoNextUpdateAction.Done))
                {
                    switch (_nextAction)
                    {
                        case EDoNextUpdateAction.GetReadMe:
                            GetReadMeForDownload(acc);
                            break;
                        case EDoNextUpdateAction.Askdownload:
                            // The user is asked outside the worker. The dialog flag makes
                            // BackWorkRunWorkerCompleted open the update dialog, and this loop
                            // ends.
                            _displayUpdateDlg = true;
                            _nextAction = EDoNextUpdateAction.Cancel;
                            KillOperation();
                            break;
                        case EDoNextUpdateAction.AskInstall:
                            _displayUpdateDlg = true;
                            _nextAction = EDoNextUpdateAction.Cancel;
                            KillOperation();
                            break;
                        case EDoNextUpdateAction.Download:
                            Download(acc);
                            break;
                        case EDoNextUpdateAction.Install:
                            // Hands the confirmed installer path to the static field and ends the
                            // loop with Install as the outcome.
                            _exc = _updaterInfs.Exc;
                            _endAction = EDoNextUpdateAction.Install;
                            _nextAction = EDoNextUpdateAction.Done;
                            break;
                        case EDoNextUpdateAction.NoNewUpdate:
                            {
                                if (_askByNothingNew)
                                {
                                    MessageBox.Show(DialogsText.UPDATE_NOTHINGNEW, DialogsText.UPDATE_TITLE, MessageBoxButton.OK, MessageBoxImage.Information);
                                }
                                _endAction = _nextAction;
                                _nextAction = EDoNextUpdateAction.Done;
                                break;
                            }
                        case EDoNextUpdateAction.Cancel:
                            if (_endAction != EDoNextUpdateAction.Error)
                            {
                                _endAction = EDoNextUpdateAction.Cancel;
                            }
                            break;
                        case EDoNextUpdateAction.Error:
                        // The error text is shown only if the caller asked for error messages. The
                        // outcome becomes the error, and the next pass stops on Cancel.
                        case EDoNextUpdateAction.Errorhalt:
                            {
                                if (_displayErrorMsg)
                                {
                                    MessageBox.Show(_infoText, DialogsText.UPDATE_TITLE, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                                }
                                _endAction = _nextAction;
                                _nextAction = EDoNextUpdateAction.Cancel;
                                break;
                            }
                    }
                    // After each step, a set cancel flag forces Cancel, unless the step has just
                    // recorded an error that still has to be shown on the next pass.
                    if (_canceled && (_nextAction != EDoNextUpdateAction.Error) && (_nextAction != EDoNextUpdateAction.Errorhalt))
                    {
                        //=> Cancel
                        _nextAction = EDoNextUpdateAction.Cancel;
                    }
                    // Yields briefly between steps, because the states are set by other threads
                    // and event handlers.
                    Thread.Sleep(1);
                }

                // The handlers are removed before the access object is disposed at the end of the
                // using block.
                acc.Error -= AccError;
                acc.Processing -= AccProcessing;
            }
        }

        private void BackWorkRunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // BackgroundWorker raises this on the context that started it. The update dialog is
            // opened only when a step ended in an ask state.
            if (_displayUpdateDlg)
            {
                UpdateInfoDlg.SearchForUpdates(false, _currentProject, null, true);
            }
        }

        private void InstallUpdate()
        {
            // Does nothing unless an installer path is set and the file exists.
            bool doInstall = !string.IsNullOrEmpty(_exc) && File.Exists(_exc);
            if (!doInstall)
            {
                return;
            }
            //make this here to wait until zip file is closed again
            if (!_isStartup && (_currentProject != null))
            {
                _currentProject.SaveFileSilently();
            }
            // Closes the main window and waits up to 500 ms for this process to exit, then starts
            // the installer.
            Process thisproc = Process.GetCurrentProcess();
            Application.Current.MainWindow.Close();
            thisproc.WaitForExit(500);
            Process proc = new Process();
            proc.StartInfo.FileName = _exc;
            proc.Start();
        }

        private void SearchTheUpdate(SvnUpdateAccess acc)
        {
            // The step thread copies the worker's UI culture and is a background thread, so it
            // does not keep the application alive. The Join makes the call blocking; the same
            // pattern is used for the read-me and download steps.
            _activeThread = new Thread(DoSearchTheUpdate)
            {
                CurrentUICulture = Thread.CurrentThread.CurrentUICulture,
                IsBackground = true,
                Name = "DoSearchTheUpdateThread"
            };
            _activeThread.Start(acc);
            _activeThread.Join();
            _activeThread = null;
        }

        private void DoSearchTheUpdate(object obj)
        {
            try
            {
                SvnUpdateAccess acc = obj as SvnUpdateAccess;
                if (acc == null)
                {
                    return;
                }
                // A version-info error or a set cancel returns with the state unchanged. Otherwise
                // a newer version leads to AskInstall when its installer is already local, or to
                // GetReadMe when it is not; an older or equal version leads to NoNewUpdate.
                _bacNetExplorerInf = acc.GetVersionInfo(_versionFile, _updateSectionName);
                if (_bacNetExplorerInf.Error || _canceled)
                {
                    return;
                }
                if (HasToUpdate(_bacNetExplorerInf.Version))
                {
                    string exc = IsDownloaded(_bacNetExplorerInf.Version);
                    if (!string.IsNullOrEmpty(exc) && File.Exists(exc))
                    {
                        _nextAction = EDoNextUpdateAction.AskInstall;
                        // The info file name is resolved under UpdatePath\WebUpdate, and any
                        // <lang> in it is replaced by GetDetail.
                        string detail = GetDetail(string.Format("{0}\\WebUpdate\\{1}", UpdateConfig.Config.UpdatePath, _bacNetExplorerInf.InfoFile));
                        _updaterInfs = new UpdaterDlgStruct(_bacNetExplorerInf.Version, detail, exc);
                    }
                    else
                    {
                        _nextAction = EDoNextUpdateAction.GetReadMe;
                    }
                }
                else
                {
                    _nextAction = EDoNextUpdateAction.NoNewUpdate;
                }
            }
            catch (Exception excep)
            {
                // Joins the message of the exception and of each inner exception, one per line,
                // into the error text that the loop shows.
                StringBuilder messText = new StringBuilder();
                Exception innerException = excep;
                do
                {
                    messText.AppendLine(innerException.Message);
                    innerException = innerException.InnerException;
                } while (innerException != null);
                _infoText = messText.ToString();
                _nextAction = EDoNextUpdateAction.Error;
            }
        }

        private void GetReadMeForDownload(SvnUpdateAccess acc)
        {
            _activeThread = new Thread(DoGetReadMeForDownload)
            {
                CurrentUICulture = Thread.CurrentThread.CurrentUICulture,
                IsBackground = true,
                Name = "DoGetReadMeForDownloadThread"
            };
            _activeThread.Start(acc);
            _activeThread.Join();
            _activeThread = null;
        }

        private void DoGetReadMeForDownload(object obj)
        {
            SvnUpdateAccess acc = obj as SvnUpdateAccess;
            if (acc == null)
            {
                return;
            }
            // If a cancel arrives while the read-me is fetched, the result is dropped. Otherwise
            // Askdownload gets the version and read-me with no installer path yet.
            string detail = acc.GetReadMe(_bacNetExplorerInf);
            if (_canceled)
            {
                return;
            }
            _nextAction = EDoNextUpdateAction.Askdownload;
            _updaterInfs = new UpdaterDlgStruct(_bacNetExplorerInf.Version, detail, null);
        }

        private static string GetDetail(string file)
        {
            string infoDetail = null;
            // Example: a German UI culture turns "info_<lang>.txt" into "info_DE.txt". If that
            // file is missing, "info_EN.txt" is tried, and null is returned if neither exists or
            // reading fails.
            string lang = Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName.ToUpperInvariant();
            string fileL = file.Replace("<lang>", lang);
            bool fileExists = File.Exists(fileL);
            if (!fileExists)
            {
                fileL = file.Replace("<lang>", "EN");
                fileExists = File.Exists(fileL);
            }
            if (fileExists)
            {
                try
                {
                    using (StreamReader sr = new StreamReader(fileL, true))
                    {
                        infoDetail = sr.ReadToEnd();
                    }
                }
                catch (IOException)
                {
                    infoDetail = null;
                }
            }
            return infoDetail;
        }

        private void Download(SvnUpdateAccess acc)
        {
            _activeThread = new Thread(DoDownload)
            {
                CurrentUICulture = Thread.CurrentThread.CurrentUICulture,
                IsBackground = true,
                Name = "DoDownloadThread"
            };
            _activeThread.Start(acc);
            _activeThread.Join();
            _activeThread = null;
        }

        private void DoDownload(object obj)
        {
            SvnUpdateAccess acc = obj as SvnUpdateAccess;
            if (acc == null)
            {
                return;
            }
            // After a download reports success, IsDownloaded checks again that the local version
            // file names this version and that the installer exists. Any failure becomes Errorhalt
            // with the download error heading. The read-me text from the earlier step is kept.
            if (acc.DownloadUpdate(_bacNetExplorerInf, string.Format(@"{0}\WebUpdate\", UpdateConfig.Config.UpdatePath)))
            {
                string exc = IsDownloaded(_bacNetExplorerInf.Version);
                if (!string.IsNullOrEmpty(exc) && File.Exists(exc))
                {
                    _nextAction = EDoNextUpdateAction.AskInstall;
                    _updaterInfs = new UpdaterDlgStruct(_bacNetExplorerInf.Version, _updaterInfs.VersionDetail, exc);
                }
                else
                {
                    _nextAction = EDoNextUpdateAction.Errorhalt;
                    _infoText = DialogsText.UPDATE_DONWLOAD_ERR_HEAD;
                }
            }
            else
            {
                _nextAction = EDoNextUpdateAction.Errorhalt;
                _infoText = DialogsText.UPDATE_DONWLOAD_ERR_HEAD;
            }
        }

        /// <summary>
        /// Compares component by component, up to the shorter list. Example: current "1.2.3"
        /// against "1.3" gives 1=1, then 3&gt;2, so true. "1.2" against "1.2.1" compares only two
        /// equal parts, so false. An empty list on either side gives false.
        /// </summary>
        private bool HasToUpdate(string version)
        {
            bool result = false;
            ReadOnlyCollection<int> actVersion = GetVersionNumbers(_actVersion);
            ReadOnlyCollection<int> newVersion = GetVersionNumbers(version);
            int num = Math.Min(actVersion.Count, newVersion.Count);
            for (int i = 0; i < num; i++)
            {
                int actV = actVersion[i];
                int newV = newVersion[i];
                if (newV > actV)
                {
                    result = true;
                    break;
                }
                if (newV < actV)
                {
                    break;
                }
            }
            return result;
        }

        private static ReadOnlyCollection<int> GetVersionNumbers(string version)
        {
            List<int> ret = new List<int>();
            if (!string.IsNullOrEmpty(version))
            {
                // Parts that are not integers are dropped. Example: "1.2b.3" gives [1, 3], and
                // null or empty gives an empty list.
                string[] versionFragments = version.Split('.');
                foreach (string fragment in versionFragments)
                {
                    int verNum;
                    if (int.TryParse(fragment, out verNum))
                    {
                        ret.Add(verNum);
                    }
                }
            }
            return new ReadOnlyCollection<int>(ret);
        }

        private string IsDownloaded(string version)
        {
            string exc = null;
            // Reads the version file saved locally under UpdatePath\WebUpdate. A path is returned
            // only when that file reads without error and its version equals the wanted one,
            // ignoring case and surrounding spaces; otherwise the result is null.
            string lastVersion = string.Format(@"{0}\WebUpdate\{1}", UpdateConfig.Config.UpdatePath, _versionFile);
            UpdateVersionInfo updVersionInf = SvnUpdateAccess.ReadVersionInfo(lastVersion, "BACeye");
            if (!updVersionInf.Error && (string.Compare(version.Trim(), updVersionInf.Version.Trim(), StringComparison.OrdinalIgnoreCase) == 0))
            {
                // Keeps only the last '/'-separated segment of the update file entry, after
                // trailing slashes are trimmed. Example: "files/setup.exe/" becomes "setup.exe",
                // and a name without '/' is kept whole.
                string updName = updVersionInf.UpdateFile.Trim().TrimEnd(new[] { '/' });
                int lstOccS = updName.LastIndexOf('/');
                if (((lstOccS > -1) && (lstOccS < (updName.Length - 1))))
                {
                    updName = updName.Substring(lstOccS + 1);
                }
                exc = string.Format(@"{0}\WebUpdate\{1}", UpdateConfig.Config.UpdatePath, updName);
            }
            return exc;
        }

        public static void SearchForUpdates(bool isStartup, Project currentProject, bool askByNothingNew, bool displayErrorMsg)
        {
            // Returns at once. The search continues on the worker, and any later dialog opens from
            // its completion handler.
            _exc = null;
            Updater updater = new Updater
            {
                _isStartup = isStartup,
                _currentProject = currentProject,
                _nextAction = EDoNextUpdateAction.Undef,
                _askByNothingNew = askByNothingNew,
                _displayErrorMsg = displayErrorMsg
            };
            updater.StartBackWork();
        }
    }
}
