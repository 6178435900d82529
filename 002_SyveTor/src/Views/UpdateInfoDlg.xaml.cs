/*
 * Runs an update check for the running application and takes the user through reading release
 * notes, downloading, and starting an installer. The Loaded event starts a BackgroundWorker that
 * loops over the _nextAction state. Each access step (search, readme, download) runs on its own
 * thread, which the worker joins, so the Cancel button can abort that thread through
 * _activeThread. Helper threads, the worker loop and the UI handlers share _nextAction, _canceled,
 * _updaterInfs and _endAction, and they set dependency properties through wrappers that marshal to
 * the UI thread. When the loop reaches a prompt, ReportProgress shows it and an OK click sets the
 * next state. When the worker completes, the dialog either closes, shows a final message, or
 * closes and launches the installer, whose path SearchForUpdates returns.
 */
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
using System.Windows.Documents;
using System.Windows.Threading;

using BacEye.DynamicResources;
using SyveTor.StringTables;
using SyveTor.Model;
using SolreZo.WebUpdater;

namespace SyveTor.Views
{
    /// <summary>
    /// Interaction logic for UpdateInfoDlg.xaml
    /// </summary>
    public partial class UpdateInfoDlg
    {
        /// <summary>
        /// Holds the result of a search, readme or download step. A helper thread builds it, and
        /// BackWorkProgressChanged reads it on the UI thread. Exc is the local installer path, and
        /// it is null when only a download is being offered.
        /// </summary>
        private struct UpdaterDlgStruct
        {
            public readonly string NewVersion;
            public readonly EUpdateDlgMode Mode;
            public readonly string VersionDetail;
            public readonly string Exc;

            internal UpdaterDlgStruct(string nv, string detail, EUpdateDlgMode md, string ex)
            {
                NewVersion = nv;
                Mode = md;
                VersionDetail = detail;
                Exc = ex;
            }
        }

        /// <summary>
        /// Chooses the InfoText template in UpdateInfoText. It also decides, in XBtnOkClick,
        /// whether confirming a Wait prompt moves on to Download or Install; None leads to Cancel.
        /// </summary>
        public enum EUpdateDlgMode
        {
            None,
            Download,
            Installation
        }

        /// <summary>
        /// States of the loop in BackWorkDoWork. Cancel and Done end the loop. Wait has no case
        /// there, so the worker idles until the OK click replaces it. _endAction keeps the state
        /// that ended the run for BackWorkRunWorkerCompleted.
        /// </summary>
        private enum EDoNextUpdateAction
        {
            Undef,
            Error,
            Errorhalt,
            Wait,
            NoNewUpdate,
            GetReadMe,
            AskInstall,
            Install,
            Askdownload,
            Download,
            Cancel,
            Done
        }

        /// <summary>
        /// These delegate types let the thread-marshaling wrappers below call themselves again
        /// through Dispatcher.Invoke with typed arguments.
        /// </summary>
        private delegate void SetBoolDel(bool val);

        private delegate void SetDoubleDel(double val);

        private delegate object DispGetValueDel(DependencyProperty prop);

        private delegate void DispSetValueDel(DependencyProperty prop, object val);

        /// <summary>
        /// OnVersionChanged rebuilds InfoText. Any InfoText written before a later Version change
        /// is therefore overwritten.
        /// </summary>
        public static readonly DependencyProperty VersionProperty = DependencyProperty.Register(
            "Version",
            typeof(string),
            typeof(UpdateInfoDlg),
            new PropertyMetadata(null, OnVersionChanged));

        /// <summary>
        /// The accessors go through DispGetValue and DispSetValue, so the worker and helper threads
        /// can use them. A call from another thread blocks until the UI thread has run it.
        /// </summary>
        public string Version
        {
            get
            {
                return DispGetValue(VersionProperty) as string;
            }
            set
            {
                DispSetValue(VersionProperty, value);
            }
        }

        /// <summary>
        /// This property has no change callback. Error paths write it directly, and UpdateInfoText
        /// fills it from the mode template.
        /// </summary>
        public static readonly DependencyProperty InfoTextProperty = DependencyProperty.Register(
            "InfoText",
            typeof(string),
            typeof(UpdateInfoDlg),
            new PropertyMetadata(null));

        public string InfoText
        {
            get
            {
                return DispGetValue(InfoTextProperty) as string;
            }
            set
            {
                DispSetValue(InfoTextProperty, value);
            }
        }

        /// <summary>
        /// Every change re-renders the detail pane through LoadRtf. A null or blank value shows the
        /// fixed no-detail text instead.
        /// </summary>
        public static readonly DependencyProperty DetailTextProperty = DependencyProperty.Register(
            "DetailText",
            typeof(string),
            typeof(UpdateInfoDlg),
            new PropertyMetadata(null, OnDetailTextChanged));

        public string DetailText
        {
            get
            {
                return DispGetValue(DetailTextProperty) as string;
            }
            set
            {
                DispSetValue(DetailTextProperty, value);
            }
        }

        /// <summary>
        /// Shares OnVersionChanged with Version, so switching the mode rebuilds InfoText with the
        /// matching template.
        /// </summary>
        public static readonly DependencyProperty DlgModeProperty = DependencyProperty.Register(
            "DlgMode",
            typeof(EUpdateDlgMode),
            typeof(UpdateInfoDlg),
            new PropertyMetadata(EUpdateDlgMode.None, OnVersionChanged));

        public EUpdateDlgMode DlgMode
        {
            get
            {
                return (EUpdateDlgMode) DispGetValue(DlgModeProperty);
            }
            set
            {
                DispSetValue(DlgModeProperty, value);
            }
        }

        /// <summary>
        /// The worker sets this to true around each blocking step. The callback swaps the OK
        /// caption to Cancel while it is true and restores the saved caption when it turns false.
        /// WindowClosing refuses to close while it is true.
        /// </summary>
        public static readonly DependencyProperty IsWorkingProperty = DependencyProperty.Register(
            "IsWorking",
            typeof(bool),
            typeof(UpdateInfoDlg),
            new PropertyMetadata(false, OnIsWorkingChanged));

        public bool IsWorking
        {
            get
            {
                return (bool)DispGetValue(IsWorkingProperty);
            }
            set
            {
                DispSetValue(IsWorkingProperty, value);
            }
        }

        /// <summary>
        /// Fed from the access object's processing messages in AccProcessing, and with the search
        /// text at the start of the worker.
        /// </summary>
        public static readonly DependencyProperty ActionTextProperty = DependencyProperty.Register(
            "ActionText",
            typeof(string),
            typeof(UpdateInfoDlg),
            new PropertyMetadata(null));

        public string ActionText
        {
            get
            {
                return DispGetValue(ActionTextProperty) as string;
            }
            set
            {
                DispSetValue(ActionTextProperty, value);
            }
        }

        /// <summary>
        /// Holds the byte count shown next to the progress bar; AccProgress clears it when the
        /// total size is zero.
        /// </summary>
        public static readonly DependencyProperty ProgressInfoProperty = DependencyProperty.Register(
            "ProgressInfo",
            typeof(string),
            typeof(UpdateInfoDlg),
            new PropertyMetadata(null));

        public string ProgressInfo
        {
            get
            {
                return DispGetValue(ProgressInfoProperty) as string;
            }
            set
            {
                DispSetValue(ProgressInfoProperty, value);
            }
        }

        /// <summary>
        /// Created in StartBackWork. It is also used inside its own DoWork handler to post the
        /// prompts.
        /// </summary>
        private BackgroundWorker _backWork;
        /// <summary>
        /// Version of the running application, read at the start of the worker. HasToUpdate
        /// compares it against the remote version.
        /// </summary>
        private string _activeVersion;
        /// <summary>
        /// The connection settings in these fields are read from ResourceProvider at the start of
        /// the worker. Each one is null when its resource is missing.
        /// </summary>
        private string _repository;
        private string _login;
        private string _pwd;
        /// <summary>
        /// Name of the version file. It is used for the remote lookup and again as the file name of
        /// the local copy under WebUpdate in IsDownloaded.
        /// </summary>
        private string _versionFile;
        private string _updateSectionName;

        /// <summary>
        /// Remote version info from DoSearchTheUpdate. The readme and download steps reuse it, so
        /// those steps depend on the search having succeeded.
        /// </summary>
        private UpdateVersionInfo _bacNetExplorerInf;
        /// <summary>
        /// Written by helper threads, the worker loop and the OK and Cancel handlers without
        /// locking. The loop polls it to decide its next step.
        /// </summary>
        private EDoNextUpdateAction _nextAction = EDoNextUpdateAction.Undef;
        /// <summary>
        /// The state that ended the loop. BackWorkRunWorkerCompleted uses it to choose between
        /// closing, showing a message, or installing.
        /// </summary>
        private EDoNextUpdateAction _endAction;
        /// <summary>
        /// Caption saved when IsWorking turns true and put back when it turns false.
        /// </summary>
        private string _saveButtonText = DialogsText.BUTTON_OK;
        private UpdaterDlgStruct _updaterInfs;
        /// <summary>
        /// Set by KillOperation and AccError. Helper threads and the loop check it, and the access
        /// callbacks hand it back through e.Cancel so the access object can stop.
        /// </summary>
        private bool _canceled = false;
        /// <summary>
        /// Set once a prompt has been displayed. After that, an Error result keeps the dialog open
        /// instead of closing it silently.
        /// </summary>
        private bool _inShown = false;
        /// <summary>
        /// UI culture captured on the UI thread and applied to the worker thread, so texts loaded
        /// there use the same language.
        /// </summary>
        private CultureInfo _currentCulture;

        /// <summary>
        /// When true, a no-new-update result keeps the dialog open with a message. Otherwise the
        /// dialog closes without showing anything.
        /// </summary>
        private bool _askByNothingNew;
        /// <summary>
        /// When true, InstallUpdate skips saving the current project before it closes the owner
        /// window.
        /// </summary>
        private bool _isStartup;
        /// <summary>
        /// Installer path handed out by SearchForUpdates. It is static so it can still be read
        /// after the dialog has closed, and it is reset at the start of each search and each worker
        /// run.
        /// </summary>
        private static string _exc;
        private Project _currentProject;

        /// <summary>
        /// The helper thread of the step that is running, or null between steps. KillOperation
        /// aborts it.
        /// </summary>
        private Thread _activeThread;

        /// <summary>
        /// Binds the XAML to the dialog itself. Only the progress bar starts out visible; the
        /// header, details and buttons stay hidden until the worker posts a prompt or finishes.
        /// With Version null and the mode None, UpdateInfoText sets InfoText to "?.?.?.?".
        /// </summary>
        public UpdateInfoDlg()
        {
            DataContext = this;
            InitializeComponent();
            UpdateInfoText();
            _xInfoHeader.Visibility = Visibility.Collapsed;
            _xDetailBorder.Visibility = Visibility.Collapsed;
            _xButtons.Visibility = Visibility.Collapsed;
            _xProgr.Visibility = Visibility.Visible;
            _xDetailExpander.IsExpanded = true;

            Loaded += UpdateInfoDlgLoaded;
        }

        /// <summary>
        /// When called off the UI thread, this re-enters itself through a blocking
        /// Dispatcher.Invoke, and the else branch then reads the value on the UI thread. Background
        /// priority means the call waits behind pending input and rendering work.
        /// </summary>
        private object DispGetValue(DependencyProperty prop)
        {
            if (Dispatcher.Thread != Thread.CurrentThread)
            {
                return Dispatcher.Invoke(DispatcherPriority.Background,
                    new DispGetValueDel(DispGetValue), 
                        prop);
            }
            else
            {
                return GetValue(prop);
            }
        }

        /// <summary>
        /// Same marshaling as DispGetValue. The calling thread stays blocked until the UI thread
        /// has stored the value and any change callback, such as LoadRtf, has run.
        /// </summary>
        private void DispSetValue(DependencyProperty prop, object val)
        {
            if (Dispatcher.Thread != Thread.CurrentThread)
            {
                Dispatcher.Invoke(DispatcherPriority.Background, 
                    new DispSetValueDel(DispSetValue), prop, val);
            }
            else
            {
                SetValue(prop, val);
            }
        }

        /// <summary>
        /// Used by both Version and DlgMode, so a change to either one reformats InfoText.
        /// </summary>
        private static void OnVersionChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            var dlg = sender as UpdateInfoDlg;
            if (dlg != null)
            {
                dlg.UpdateInfoText();
            }
        }

        /// <summary>
        /// Only reacts when the sender is this dialog type, and then redraws the detail pane.
        /// </summary>
        private static void OnDetailTextChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            var dlg = sender as UpdateInfoDlg;
            if (dlg != null)
            {
                dlg.LoadRtf();
            }
        }

        /// <summary>
        /// Example: while a Download caption is showing, IsWorking = true saves "Download" and
        /// shows Cancel, and IsWorking = false puts "Download" back. With no caption, the OK text
        /// is saved instead.
        /// </summary>
        private static void OnIsWorkingChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            var dlg = sender as UpdateInfoDlg;
            if (dlg != null && dlg.IsWorking)
            {
                dlg._saveButtonText = dlg._xBtnOk.Content != null ? dlg._xBtnOk.Content.ToString() : DialogsText.BUTTON_OK;
                dlg._xBtnOk.Content = DialogsText.BUTTON_CANCEL;
            }
            else if (dlg != null)
            {
                dlg._xBtnOk.Content = dlg._saveButtonText;
            }
        }

        /// <summary>
        /// Unsubscribes first, so the worker starts only once even if Loaded is raised again.
        /// </summary>
        private void UpdateInfoDlgLoaded(object sender, RoutedEventArgs e)
        {
            Loaded-= UpdateInfoDlgLoaded;

            StartBackWork();
        }

        /// <summary>
        /// While a step is running, the button reads Cancel and aborts the step. At a Wait prompt
        /// it turns the prompt into the next state according to DlgMode, which the polling worker
        /// loop picks up. In any other state it closes the dialog with a true result.
        /// </summary>
        private void XBtnOkClick(object sender, RoutedEventArgs e)
        {
            if (IsWorking)
            {
                KillOperation();
            }
            else
            {
                switch (_nextAction)
                {
                    case EDoNextUpdateAction.Wait:
                        if (DlgMode == EUpdateDlgMode.Download)
                        {
                            _nextAction = EDoNextUpdateAction.Download;
                        }
                        else if (DlgMode == EUpdateDlgMode.Installation)
                        {
                            _nextAction = EDoNextUpdateAction.Install;
                        }
                        else
                        {
                            _nextAction = EDoNextUpdateAction.Cancel;
                        }
                        break;
                    // Install and Download last only for one loop pass before the worker changes
                    // them, so a click at that moment cancels.
                    case EDoNextUpdateAction.Install:
                    case EDoNextUpdateAction.Download:
                        KillOperation();
                        break;
                    default:
                        DialogResult = true;
                        Close();
                        break;
                }
            }
        }

        /// <summary>
        /// IsWorking is cleared before Close, because WindowClosing would otherwise veto the close.
        /// </summary>
        private void XBtnCancelClick(object sender, RoutedEventArgs e)
        {
            KillOperation();
            IsWorking = false;
            Close();
        }

        /// <summary>
        /// Blocks every close attempt while a step is running. The Cancel button clears IsWorking
        /// first, so it can still close the window.
        /// </summary>
        private void WindowClosing(object sender, CancelEventArgs e)
        {
            if (IsWorking)
            {
                e.Cancel = true;
            }
        }

        #region SvnUpdate

        /// <summary>
        /// Runs on the helper thread that raised the error. InfoText gets the top message and
        /// DetailText gets the exception chain, one message per line with the outer one first; for
        /// example, exception A with inner B gives "A" then "B". The handler then flags Error and
        /// tells the access object to stop.
        /// </summary>
        private void AccError(object sender, SvnUpdateErrorEventArgs e)
        {
            InfoText = e.Message;
            Exception ixc = e.Exception;
            var sb = new StringBuilder();
            while (ixc != null)
            {
                sb.AppendLine(ixc.Message);
                ixc = ixc.InnerException;
            }
            DetailText = sb.ToString();
            SetExpanded(true);
            _canceled = true;
            _nextAction = EDoNextUpdateAction.Error;
            e.Cancel = _canceled;
        }

        /// <summary>
        /// A total of zero means the size is unknown, so only the text is cleared and the bar is
        /// left alone. For example, 2048 of 8192 shows "2048 Bytes" and sets a determinate bar at
        /// one quarter.
        /// </summary>
        private void AccProgress(object sender, SvnUpdateProgressEventArgs e)
        {
            if (e.TotalProgress == 0)
            {
                ProgressInfo = "";
            } 
            else
            {
                SetProgressIsIndeterminate(false);
                ProgressInfo =  String.Format("{0} Bytes", e.Progress);
                SetProgressMinimum(0d);
                SetProgressMaximum(e.TotalProgress);
                SetProgressValue(e.Progress);
            }
        }

        /// <summary>
        /// Returning _canceled through e.Cancel lets the access object stop soon after the user
        /// cancels.
        /// </summary>
        private void AccProcessing(object sender, SvnUpdateProcessingEventArgs e)
        {
            ActionText =  e.Message;
            e.Cancel = _canceled;
        }
        #endregion

        /// <summary>
        /// DlgMode None keeps the "{0}" template, so InfoText is just the version. A null Version
        /// shows as "?.?.?.?".
        /// </summary>
        private void UpdateInfoText()
        {
            string texttemplate = "{0}";
            switch (DlgMode)
            {
                case EUpdateDlgMode.Download :
                    texttemplate = DialogsText.UPDATE_DOWNLOAD;
                    break;
                case EUpdateDlgMode.Installation :
                    texttemplate = DialogsText.UPDATE_INSTALL;
                    break;
            }
            string act = Version ?? "?.?.?.?";
            InfoText =  String.Format(texttemplate, act);
        }

        /// <summary>
        /// Blank text is replaced by the fixed no-detail text. Text starting with "{\rtf" replaces
        /// the whole rich-text document and hides the plain block; anything else goes to the plain
        /// block and hides the rich box. Encoding.ASCII turns characters above 127 into '?', so RTF
        /// content has to use RTF escapes for them.
        /// </summary>
        private void LoadRtf()
        {
            string txt = (DetailText ?? String.Empty).Trim();
            if (String.IsNullOrEmpty(txt))
            {
                txt = DialogsText.UPDATE_NODETAILFILE;
            }
            var txtRange = new TextRange(_xRtfInfo.Document.ContentStart, _xRtfInfo.Document.ContentEnd);
            if (txt.StartsWith("{\\rtf"))
            {
                _xRtfInfo.Visibility = Visibility.Visible;
                _xNormalTextInfo.Visibility = Visibility.Hidden;
                _xNormalTextInfo.Text = "";
                var ss = new MemoryStream(Encoding.ASCII.GetBytes(txt));
                txtRange.Load(ss, DataFormats.Rtf);
                ss.Close();
            }
            else
            {
                _xRtfInfo.Visibility = Visibility.Hidden;
                _xNormalTextInfo.Visibility = Visibility.Visible;
                _xNormalTextInfo.Text = txt;
            }
        }

        /// <summary>
        /// The flags are set first, so the helper thread, the callbacks and the worker loop all see
        /// the cancel. Aborting the helper thread makes the worker's Join return. With no step
        /// running, only the flags change.
        /// </summary>
        private void KillOperation()
        {
            _canceled = true;
            _nextAction = EDoNextUpdateAction.Cancel;
            if (_activeThread != null)
            {
                _activeThread.Abort();
                _activeThread = null;
                DetailText = DialogsText.UPDATE_USERCANCEL;
                SetExpanded(true);
            }
        }

        /// <summary>
        /// Marshals to the UI thread at Normal priority and blocks the caller. The progress-bar
        /// setters below use the same pattern, because AccProgress calls them from helper threads.
        /// </summary>
        private void SetExpanded(bool isExp)
        {
            if (Dispatcher.Thread != Thread.CurrentThread)
            {
                Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal,
                    new SetBoolDel(SetExpanded), isExp);
            }
            else
            {
                _xDetailExpander.IsExpanded = isExp;
            }
        }

        private void SetProgressIsIndeterminate(bool isIndeterminate)
        {
            if (Dispatcher.Thread != Thread.CurrentThread)
            {
                Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal,
                    new SetBoolDel(SetProgressIsIndeterminate), isIndeterminate);
            }
            else
            {
                _xProgr.IsIndeterminate = isIndeterminate;
            }
        }

        private void SetProgressMinimum(double val)
        {
            if (Dispatcher.Thread != Thread.CurrentThread)
            {
                Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal,
                    new SetDoubleDel(SetProgressMinimum), val);
            }
            else
            {
                _xProgr.Minimum = val;
            }
        }

        private void SetProgressMaximum(double val)
        {
            if (Dispatcher.Thread != Thread.CurrentThread)
            {
                Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal,
                    new SetDoubleDel(SetProgressMaximum), val);
            }
            else
            {
                _xProgr.Maximum = val;
            }
        }

        private void SetProgressValue(double val)
        {
            if (Dispatcher.Thread != Thread.CurrentThread)
            {
                Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal,
                    new SetDoubleDel(SetProgressValue), val);
            }
            else
            {
                _xProgr.Value = val;
            }
        }

        /// <summary>
        /// Uses the Windows Forms MethodInvoker only as a parameterless delegate type for the
        /// Dispatcher call.
        /// </summary>
        public void ShowProgress()
        {
            if (Dispatcher.Thread != Thread.CurrentThread)
            {
                Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, 
                    new System.Windows.Forms.MethodInvoker(ShowProgress));
            }
            else
            {
                _xProgr.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// Hidden, not Collapsed, so the layout keeps the bar's space.
        /// </summary>
        public void HideProgress()
        {
            if (Dispatcher.Thread != Thread.CurrentThread)
            {
                Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, 
                    new System.Windows.Forms.MethodInvoker(HideProgress));
            }
            else
            {
                _xProgr.Visibility = Visibility.Hidden;
            }
        }

        /// <summary>
        /// The culture must be captured here, on the UI thread, because BackWorkDoWork runs on a
        /// pool thread and copies it from this field.
        /// </summary>
        private void StartBackWork()
        {
            _currentCulture = Thread.CurrentThread.CurrentUICulture;
            _backWork = new BackgroundWorker {WorkerReportsProgress = true, WorkerSupportsCancellation = true};
            _backWork.DoWork += BackWorkDoWork;
            _backWork.ProgressChanged += BackWorkProgressChanged;
            _backWork.RunWorkerCompleted += BackWorkRunWorkerCompleted;
            _backWork.RunWorkerAsync();
        }

        /// <summary>
        /// The worker's state machine. A search runs first, then the loop moves through readme,
        /// prompt, download and install states until Cancel or Done. Each blocking step is
        /// bracketed by IsWorking, which swaps the button captions.
        /// </summary>
        private void BackWorkDoWork(object sender, DoWorkEventArgs e)
        {
            // Reset for every run, so a path from an earlier search is never returned by mistake.
            _exc = null;

            Thread.CurrentThread.CurrentUICulture = _currentCulture;
            _activeVersion = UpdateConfig.Config.ApplicationVersion;
            _repository = ResourceProvider.Resources.UpdateRepository == null ? null
                : ResourceProvider.Resources.UpdateRepository.ToString();
            _login = ResourceProvider.Resources.UpdateLogin == null ? null
                : ResourceProvider.Resources.UpdateLogin.ToString();
            _pwd = ResourceProvider.Resources.UpdatePwd == null ? null
                : ResourceProvider.Resources.UpdatePwd.ToString();
            _versionFile = ResourceProvider.Resources.UpdateVersion == null ? null
                : ResourceProvider.Resources.UpdateVersion.ToString();
            _updateSectionName = ResourceProvider.Resources.UpdateSectionName == null ? null
                : ResourceProvider.Resources.UpdateSectionName.ToString();
            // Cleared before any access call, so a cancel left over from an earlier run cannot
            // stop this one.
            _canceled = false;

            // The handlers run on the helper threads, because the access object is called from
            // them.
            using (var acc = new SvnUpdateAccess(_repository, _login, _pwd))
            {
                acc.Error += AccError;
                acc.Processing += AccProcessing;
                acc.Progress += AccProgress;

                ActionText = DialogsText.UPDATE_SEARCH;
                IsWorking = true;
                // The window title is a dependency property, so it also has to go through the
                // marshaling wrapper.
                DispSetValue(TitleProperty, DialogsText.UPDATE_SEARCH);
                // Sets _nextAction to AskInstall, GetReadMe, NoNewUpdate or Error, or leaves it
                // unchanged when the lookup reports an error or was cancelled.
                SearchTheUpdate(acc);
                IsWorking = false;
                
                while (_nextAction != EDoNextUpdateAction.Cancel
                    && _nextAction != EDoNextUpdateAction.Done)
                {
                    switch (_nextAction)
                    {
                        case EDoNextUpdateAction.GetReadMe:
                            IsWorking = true;
                            GetReadMeForDownload(acc);
                            IsWorking = false;
                            break;
                        // ReportProgress posts the prompt to the UI thread without waiting. The
                        // state moves to Wait straight away, so the loop idles until XBtnOkClick
                        // sets Download, Install or Cancel. The percentage value is ignored.
                        case EDoNextUpdateAction.AskInstall:
                        case EDoNextUpdateAction.Askdownload:
                            DispSetValue(TitleProperty, DialogsText.UPDATE_TITLE);
                            _backWork.ReportProgress(10, _nextAction);
                            _nextAction = EDoNextUpdateAction.Wait;
                            break;
                        case EDoNextUpdateAction.Download:
                            IsWorking = true;
                            Download(acc);
                            IsWorking = false;
                            break;
                        // Copies the installer path to the static field that SearchForUpdates
                        // returns, then ends the loop.
                        case EDoNextUpdateAction.Install:
                            _exc = _updaterInfs.Exc;
                            _endAction = _nextAction;
                            _nextAction = EDoNextUpdateAction.Done;
                            break;
                        case EDoNextUpdateAction.NoNewUpdate:
                            _endAction = _nextAction;
                            _nextAction = EDoNextUpdateAction.Done;
                            break;
                        case EDoNextUpdateAction.Cancel :
                            if (_endAction != EDoNextUpdateAction.Error)
                            {
                                _endAction = EDoNextUpdateAction.Cancel;
                            }
                            break;
                        // Records which error ended the run, then leaves the loop through Cancel.
                        case EDoNextUpdateAction.Error:
                        case EDoNextUpdateAction.Errorhalt:
                            _endAction = _nextAction;
                            _nextAction = EDoNextUpdateAction.Cancel;
                            break;
                    }
                    // A cancel overrides whatever the step set, except for error states set by a
                    // helper thread. Those are kept for one more pass, so the Error case can
                    // record them in _endAction. For example, AccError sets _canceled and Error,
                    // and the next pass stores Error and ends the loop.
                    if (_canceled
                        && _nextAction != EDoNextUpdateAction.Error
                        && _nextAction != EDoNextUpdateAction.Errorhalt)
                    {
                        _nextAction = EDoNextUpdateAction.Cancel;
                    }
                    // Keeps the Wait polling from spinning a core at full speed while the user
                    // decides.
                    Thread.Sleep(1);
                }
                acc.Error -= AccError;
                acc.Processing -= AccProcessing;
                acc.Progress -= AccProgress;
            }
        }

        /// <summary>
        /// Runs on the UI thread. It copies the step's snapshot into the bound properties, reveals
        /// the header, buttons and details, and sets the OK caption for the prompt. The mode is set
        /// last, so InfoText ends up using that mode's template.
        /// </summary>
        private void BackWorkProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            _inShown = true;
            Version = _updaterInfs.NewVersion;
            DetailText = _updaterInfs.VersionDetail;
            DlgMode = _updaterInfs.Mode;
            _xInfoHeader.Visibility = Visibility.Visible;
            _xButtons.Visibility = Visibility.Visible;
            _xDetailBorder.Visibility = Visibility.Visible;
            var act = (EDoNextUpdateAction) e.UserState;
            switch (act)
            {
                case EDoNextUpdateAction.Askdownload :
                    _xBtnOk.Content = _xBtnOk.Content = DialogsText.UPDATE_BT_DOWNLOAD;
                    break;
                case EDoNextUpdateAction.AskInstall :
                    _xBtnOk.Content = _xBtnOk.Content = DialogsText.UPDATE_BT_INSTALL;
                    break;
                case EDoNextUpdateAction.NoNewUpdate:
                    _xBtnOk.Content = DialogsText.BUTTON_CLOSE;
                    break;
                default:
                    _xBtnOk.Content = DialogsText.BUTTON_CANCEL;
                    break;
            }
        }

        /// <summary>
        /// Tag holds the askByNothingNew flag from SearchForUpdates. Since &amp;&amp; binds tighter
        /// than ||, the dialog closes when the flag is false and the run did not end in Errorhalt,
        /// when Install has an existing installer file, when the run was cancelled, or on an Error
        /// before any prompt with the flag false. In every other case it stays open with a final
        /// message.
        /// </summary>
        private void BackWorkRunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // ReSharper disable PossibleNullReferenceException
            var calledFromMainMenu = Tag != null && Tag is bool && (bool)Tag;
            // ReSharper restore PossibleNullReferenceException

            if ( !calledFromMainMenu
                    && _endAction != EDoNextUpdateAction.Errorhalt 
                || _endAction == EDoNextUpdateAction.Install 
                    && _exc != null && File.Exists(_exc)
                || _endAction == EDoNextUpdateAction.Cancel
                || (_endAction == EDoNextUpdateAction.Error
                    && !_inShown
                    && !calledFromMainMenu))
            {
                IsWorking = false;
                Close();
            }
            else
            {
                switch (_endAction)
                {
                    // With the flag set, the result stays on screen with only a Close button.
                    // Without it, the dialog closes and nothing is shown.
                    case EDoNextUpdateAction.NoNewUpdate:
                        if (_askByNothingNew)
                        {
                            InfoText = DialogsText.UPDATE_NOTHINGNEW;
                            _xBtnCancel.Visibility = Visibility.Hidden;
                            _xBtnOk.Content = DialogsText.BUTTON_CLOSE;
                        }
                        else
                        {
                            IsWorking = false;
                            Close();
                            return;
                        }
                        break;
                    // Reached only when the Tag flag is set and no installer file exists. The
                    // close-and-install step below then returns early because the file is missing.
                    case EDoNextUpdateAction.Install:
                        _xBtnOk.Content = DialogsText.UPDATE_BT_INSTALL;
                        break;
                    // Reached only with the Tag flag set. The detail border is shown so the error
                    // chain from AccError can be read.
                    case EDoNextUpdateAction.Error:
                        _xBtnOk.Content = DialogsText.BUTTON_CLOSE;
                        _xBtnCancel.Visibility = Visibility.Hidden;
                        _xDetailBorder.Visibility = Visibility.Visible;
                        break;
                    default:
                        _xBtnOk.Content = DialogsText.BUTTON_CLOSE;
                        _xBtnCancel.Visibility = Visibility.Hidden;
                        break;
                }
                _xInfoHeader.Visibility = Visibility.Visible;
                _xButtons.Visibility = Visibility.Visible;
            }
            // Runs after both branches. The dialog closes before the installer is started, because
            // InstallUpdate closes the owner window.
            if (_endAction == EDoNextUpdateAction.Install)
            {
                Close();
                InstallUpdate();
            }
        }

        /// <summary>
        /// Does nothing unless the installer path exists on disk. It saves the project unless this
        /// is a startup check, closes the owner window, pauses for up to one second on the current
        /// process, and then starts the installer.
        /// </summary>
        private void InstallUpdate()
        {
            var isexistExc = !String.IsNullOrEmpty(_exc) && File.Exists(_exc);

            if (!isexistExc)
            {
                return;
            }

            if (!_isStartup && _currentProject != null)
            {
                _currentProject.SaveFileSilently();
            }

            var pme = Process.GetCurrentProcess();

            Owner.Close();

            pme.WaitForExit(1000);
            var bacTest = new Process { StartInfo = { FileName = _exc } };
            bacTest.Start();
        }

        /// <summary>
        /// The step runs on its own thread, which the worker joins, so the worker blocks but
        /// KillOperation can abort the step. IsBackground keeps a hung step from keeping the
        /// process alive.
        /// </summary>
        private void SearchTheUpdate(SvnUpdateAccess acc)
        {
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

        /// <summary>
        /// A newer remote version that already has a matching local installer goes straight to
        /// AskInstall, with notes read from the local info file. A newer version without a local
        /// installer goes to GetReadMe, and an equal or older one goes to NoNewUpdate. Any
        /// exception puts its message chain into InfoText and sets Error.
        /// </summary>
        private void DoSearchTheUpdate(object obj)
        {
            try
            {
                var mAcc = obj as SvnUpdateAccess;
                if (mAcc != null)
                {
                    _bacNetExplorerInf = mAcc.GetVersionInfo(_versionFile, _updateSectionName);
                    if (!_bacNetExplorerInf.Error && !_canceled)
                    {
                        if (HasToUpdate(_bacNetExplorerInf.Version))
                        {
                            string exc = IsDownloaded(_bacNetExplorerInf.Version);
                            if (!String.IsNullOrEmpty(exc) && File.Exists(exc))
                            {
                                _nextAction = EDoNextUpdateAction.AskInstall;
                                // The info file name may contain "<lang>", which GetDetail
                                // resolves.
                                var txt = 
                                    GetDetail(String.Format("{0}\\WebUpdate\\{1}",
                                                            UpdateConfig.Config.UpdatePath,
                                                            _bacNetExplorerInf.InfoFile));
                                _updaterInfs = new UpdaterDlgStruct(
                                    _bacNetExplorerInf.Version, txt, EUpdateDlgMode.Installation, exc);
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
                }
            }
            catch (Exception exc)
            {
                // The exception is never null here, so do-while always writes at least one line.
                var sb = new StringBuilder();
                Exception ixc = exc;
                do
                {
                    sb.AppendLine(ixc.Message);
                    ixc = ixc.InnerException;
                }
                while (ixc != null);
                InfoText = sb.ToString();
                _nextAction = EDoNextUpdateAction.Error;
            }
        }

        /// <summary>
        /// Same thread-and-join pattern as SearchTheUpdate, so this step can be aborted.
        /// </summary>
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
        
        /// <summary>
        /// The notes are fetched before the cancel check. A cancel during the fetch therefore
        /// discards them, and the loop then turns the state into Cancel.
        /// </summary>
        private void DoGetReadMeForDownload(object obj)
        {
            var mAcc = obj as SvnUpdateAccess;
            if (mAcc != null)
            {
                string txt = mAcc.GetReadMe(_bacNetExplorerInf);
                if (!_canceled)
                {
                    _nextAction = EDoNextUpdateAction.Askdownload;
                    _updaterInfs = new UpdaterDlgStruct(
                        _bacNetExplorerInf.Version, txt, EUpdateDlgMode.Download, null);
                }
            }
        }

        /// <summary>
        /// Replaces "&lt;lang&gt;" with the upper-case two-letter UI language and falls back to
        /// "EN". For example, "notes_&lt;lang&gt;.rtf" under a German UI tries "notes_DE.rtf" and
        /// then "notes_EN.rtf". It returns null when neither file exists or reading it throws an
        /// IOException, and LoadRtf then shows the no-detail text.
        /// </summary>
        private static string GetDetail(string file)
        {
            string txt = null;
            var ciso = Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName.ToUpperInvariant();

            var fileL = file.Replace("<lang>", ciso);
            var fileExists = File.Exists(fileL);
            if (!fileExists)
            {
                fileL = file.Replace("<lang>", "EN");
                fileExists = File.Exists(fileL);
            }
            if (fileExists)
            {
                try
                {
                    using (var sr = new StreamReader(fileL))
                    {
                        txt = sr.ReadToEnd();
                    }
                }
                catch (IOException)
                {
                    txt = null;
                }
            }
            return txt;
        }

        /// <summary>
        /// Same thread-and-join pattern, so a running download can be aborted by KillOperation.
        /// </summary>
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

        /// <summary>
        /// Downloads into the WebUpdate folder. Success is confirmed only when IsDownloaded then
        /// finds an installer file on disk. The notes from the readme step are kept in the new
        /// snapshot. Both failure paths set Errorhalt, which keeps the dialog open when the worker
        /// completes.
        /// </summary>
        private void DoDownload(object obj)
        {
            var mAcc = obj as SvnUpdateAccess;
            if (mAcc != null)
            {
                string localFile = String.Format("{0}\\WebUpdate\\", UpdateConfig.Config.UpdatePath);
                bool downloaded = mAcc.DownloadUpdate(_bacNetExplorerInf, localFile);
                if (downloaded)
                {
                    string exc = IsDownloaded(_bacNetExplorerInf.Version);
                    if (!String.IsNullOrEmpty(exc) && File.Exists(exc))
                    {
                        _nextAction = EDoNextUpdateAction.AskInstall;
                        _updaterInfs = new UpdaterDlgStruct( _bacNetExplorerInf.Version, 
                            _updaterInfs.VersionDetail, EUpdateDlgMode.Installation, exc);
                    }
                    else
                    {
                        _nextAction = EDoNextUpdateAction.Errorhalt;
                        InfoText = DialogsText.UPDATE_DONWLOAD_ERR_HEAD;
                    }
                }
                else 
                {
                    _nextAction = EDoNextUpdateAction.Errorhalt;
                    InfoText = DialogsText.UPDATE_DONWLOAD_ERR_HEAD;
                }
            }
        }

        /// <summary>
        /// Compares the versions numerically, part by part, up to the shorter length, and the first
        /// differing part decides. For example, 2.3.10 against 2.4.0 gives true at the second part,
        /// 2.10 against 2.9 gives false (9 &lt; 10), and 1.2 against 1.2.1 gives false because the
        /// shared parts are equal.
        /// </summary>
        private bool HasToUpdate(string version)
        {
            bool hasUpdate = false;
            var actNumbers = GetVersionNumbers(_activeVersion);
            var loadNumbers = GetVersionNumbers(version);
            var cnt = Math.Min(actNumbers.Count, loadNumbers.Count);
            for (var indx = 0; indx < cnt; indx++)
            {
                var iact = actNumbers[indx];
                var iload = loadNumbers[indx];
                if (iload > iact)
                {
                    hasUpdate = true;
                    break;
                }
                if (iload < iact)
                {
                    break;
                }
            }
            return hasUpdate;
        }

        /// <summary>
        /// Parts that are not numeric are dropped, which shifts later parts: "1.x.3" becomes [1,
        /// 3]. A null or empty version gives an empty list, so HasToUpdate returns false.
        /// </summary>
        private static ReadOnlyCollection<int> GetVersionNumbers(string version)
        {
            var iRet = new List<int>();
            if (!String.IsNullOrEmpty(version))
            {
                var numbers = version.Split('.');
                int myVal;
                foreach (var number in numbers)
                {
                    if (Int32.TryParse(number, out myVal))
                    {
                        iRet.Add(myVal);
                    }
                }
            }
            return iRet.AsReadOnly();
        }

        /// <summary>
        /// Reads the local copy of the version file and accepts it only if its version matches,
        /// ignoring case and surrounding spaces. It keeps the last '/' segment of UpdateFile after
        /// trimming trailing slashes, so "a/b/setup.exe/" becomes "setup.exe". It returns that name
        /// under WebUpdate, or null, and does not check that the file exists; callers do that.
        /// </summary>
        private string IsDownloaded(string version)
        {
            string iRet = null;

            string localFile = String.Format("{0}\\WebUpdate\\{1}", 
                UpdateConfig.Config.UpdatePath, _versionFile);

            UpdateVersionInfo inf = SvnUpdateAccess.ReadVersionInfo(localFile, "BACeye");
            if (!inf.Error && String.Compare(version.Trim(), inf.Version.Trim(),
                      StringComparison.OrdinalIgnoreCase) == 0)
            {
                string fileName = inf.UpdateFile.Trim().TrimEnd('/');
                var indx = fileName.LastIndexOf('/');
                if (indx > -1 && indx < fileName.Length - 1)
                {
                    fileName = fileName.Substring(indx + 1);
                }
                iRet = String.Format("{0}\\WebUpdate\\{1}",
                                                          UpdateConfig.Config.UpdatePath,
                                                          fileName);
            }
            return iRet;
        }

        /// <summary>
        /// The fields are set in the initializer, before ShowDialog, so the Loaded handler and the
        /// worker see them. With no owner passed, the main window is used, which InstallUpdate
        /// later closes. The return value is non-null only if the worker reached the Install state.
        /// </summary>
        public static string SearchForUpdates(bool isStartup, 
            Project currentProject, Window ownerWindow, bool askByNothingNew)
        {
            _exc = null;
            var dlg = new UpdateInfoDlg
                                 {
                                     _isStartup = isStartup,
                                     _currentProject = currentProject,
                                     _nextAction = EDoNextUpdateAction.Undef,
                                     Tag = askByNothingNew,
                                     _askByNothingNew = askByNothingNew,
                                     Owner = ownerWindow
                                 };
            if (ownerWindow == null)
            {
                dlg.Owner = Application.Current.MainWindow;
            }
            dlg.ShowDialog();
            return _exc;
        }

        #region Detail

        /// <summary>
        /// Expanding the details grows the window to 550 high at a fixed width of 350.
        /// </summary>
        private void DetailExpanderExpandedHandler(object sender, RoutedEventArgs e)
        {
            Height = 550;
            Width = 350;
        }

        /// <summary>
        /// Collapsing the details shrinks the window back to 160 high, keeping the width at 350.
        /// </summary>
        private void DetailExpanderCollapsedHandler(object sender, RoutedEventArgs e)
        {
            Height = 160;
            Width = 350;
        }

        #endregion
    }
}
