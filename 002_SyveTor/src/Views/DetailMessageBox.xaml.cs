/*
 * Shows a modal message box with caller-chosen text, optional detail text, a button set and an
 * icon, and returns which button closed it. Every static Show and ShowException overload fills in
 * defaults and passes into the six-argument Show with an owner. That method builds the window,
 * binds a MessageBoxViewModel as its DataContext, presets a fallback result and blocks in
 * ShowDialog. The view model turns the button option into per-button visibilities and the image
 * option into a bitmap, and each button command writes its result onto the window before closing
 * it. IconHelper strips the title-bar icon once the native window handle exists.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Input;
using SyveTor.Factory.Controller;
using SyveTor.Tools;

namespace SyveTor.Views
{

    public partial class DetailMessageBox
    {

        public DetailMessageBox()
        {
            InitializeComponent();
        }

        #region ButtonOptions

        /// <summary>
        /// Button sets; SetButtonVisibility maps each one to the buttons left visible, and Close
        /// reaches its default branch, which shows the close button alone.
        /// </summary>
        public enum MessageBoxButton
        {
            YesNo, YesNoCancel, OkCancel, OkClose, Ok, Close
        }

        #endregion

        #region ImageOptions

        /// <summary>
        /// Chooses the bitmap in SetImageSource; Default and any value not listed there fall back
        /// to the default picture.
        /// </summary>
        public enum MessageBoxImage
        {
            Information, Question, Error, Ok, Alert, Default
        }

        #endregion

        #region Results

        /// <summary>
        /// Returned by Show; the value comes from the command that was invoked or from the fallback
        /// preset in Show.
        /// </summary>
        public enum MessageBoxResult
        {
            Yes, No, Ok, Cancel, Close
        }

        #endregion

        /// <summary>
        /// Written by the view model's commands just before Close, and preset in Show so that a
        /// window closed without a button still returns a value.
        /// </summary>
        public MessageBoxResult Result { get; set; }

        #region Message Boxes

        /// <summary>
        /// The shorter overloads only fill in defaults: missing title and details become empty
        /// strings, buttons default to Ok and the image to Default.
        /// </summary>
        public static MessageBoxResult Show(string message)
        {
            return Show(string.Empty, message, string.Empty, MessageBoxButton.Ok, MessageBoxImage.Default);
        }

        public static MessageBoxResult Show(string title, string message)
        {
            return Show(title, message, string.Empty, MessageBoxButton.Ok, MessageBoxImage.Default);
        }

        public static MessageBoxResult Show(string title, string message, string details)
        {
            return Show(title, message, details, MessageBoxButton.Ok, MessageBoxImage.Default);
        }

        public static MessageBoxResult Show(string title, string message, MessageBoxButton buttonOption)
        {
            return Show(title, message, string.Empty, buttonOption, MessageBoxImage.Default);
        }

        public static MessageBoxResult Show(string title, string message, string details, MessageBoxButton buttonOption)
        {
            return Show(title, message, details, buttonOption, MessageBoxImage.Default);
        }

        public static MessageBoxResult Show(string title, string message, MessageBoxImage image)
        {
            return Show(title, message, string.Empty, MessageBoxButton.Ok, image);
        }

        public static MessageBoxResult Show(string title, string message, string details, MessageBoxImage image)
        {
            return Show(title, message, details, MessageBoxButton.Ok, image);
        }

        public static MessageBoxResult Show(string title, string message, MessageBoxButton buttonOption, MessageBoxImage image)
        {
            return Show(title, message, string.Empty, buttonOption, image);
        }

        /// <summary>
        /// The ownerless path passes a null owner, so the window is shown without an owner window.
        /// </summary>
        public static MessageBoxResult Show(string title, string message, string details, MessageBoxButton buttonOption, MessageBoxImage image)
        {
            return Show(null, title, message, details, buttonOption, image);
        }

        public static MessageBoxResult Show(Window owner, string title, string message)
        {
            return Show(owner, title, message, string.Empty, MessageBoxButton.Ok, MessageBoxImage.Default);
        }

        public static MessageBoxResult Show(Window owner, string title, string message, string details)
        {
            return Show(owner, title, message, details, MessageBoxButton.Ok, MessageBoxImage.Default);
        }

        public static MessageBoxResult Show(Window owner, string title, string message, MessageBoxButton buttonOption)
        {
            return Show(owner, title, message, string.Empty, buttonOption, MessageBoxImage.Default);
        }

        public static MessageBoxResult Show(Window owner, string title, string message, string details, MessageBoxButton buttonOption)
        {
            return Show(owner, title, message, details, buttonOption, MessageBoxImage.Default);
        }

        public static MessageBoxResult Show(Window owner, string title, string message, MessageBoxImage image)
        {
            return Show(owner, title, message, string.Empty, MessageBoxButton.Ok, image);
        }

        public static MessageBoxResult Show(Window owner, string title, string message, string details, MessageBoxImage image)
        {
            return Show(owner, title, message, details, MessageBoxButton.Ok, image);
        }

        public static MessageBoxResult Show(Window owner, string title, string message, MessageBoxButton buttonOption, MessageBoxImage image)
        {
            return Show(owner, title, message, string.Empty, buttonOption, image);
        }

        public static MessageBoxResult Show(Window owner, string title, string message, string details, MessageBoxButton buttonOption, MessageBoxImage image)
        {
            var box = new DetailMessageBox { Owner = owner };
            var viewModel = new MessageBoxViewModel(box, title, message, details, buttonOption, image);

            box.DataContext = viewModel;
            // Fallback for a window closed without pressing a button: No for YesNo and Cancel for
            // every other option, including Ok and Close; e.g. an Ok box closed from the title bar
            // returns Cancel.
            box.Result = buttonOption == MessageBoxButton.YesNo ? MessageBoxResult.No : MessageBoxResult.Cancel;

            // Blocks until the window closes; the commands set Result before calling Close, so the
            // value read next is the pressed button's.
            box.ShowDialog();
            return box.Result;
        }

        public static MessageBoxResult ShowException(string title, Exception exception, MessageBoxButton buttonOption, MessageBoxImage image)
        {
            return ShowException(null, title, exception, buttonOption, image);
        }

        /// <summary>
        /// The exception message becomes the main text. The details pane gets the inner exception's
        /// message, if there is one, followed by a blank line, then Source on its own line and the
        /// stack trace.
        /// </summary>
        public static MessageBoxResult ShowException(Window owner, string title, Exception exception, MessageBoxButton buttonOption, MessageBoxImage image)
        {
            var innerMessage = new StringBuilder();

            // Only the immediate inner exception is included; deeper nested exceptions are not
            // walked.
            if (exception.InnerException != null)
            {
                innerMessage.AppendLine(exception.InnerException.Message);
                innerMessage.AppendLine();
            }

            innerMessage.AppendLine(exception.Source);
            innerMessage.Append(exception.StackTrace);

            // The details are never empty here because AppendLine always adds a line break, so
            // ShowDetails ends up Visible even when Source and StackTrace are null.
            return Show(owner, title, exception.Message, innerMessage.ToString(), buttonOption, image);
        }

        #endregion

        #region Dialog View Model

        /// <summary>
        /// Binding source for the window's XAML; setters raise PropertyChanged by name, so the
        /// strings passed to NotifyPropertyChange must match the property names or the bindings
        /// will not refresh.
        /// </summary>
        protected class MessageBoxViewModel : System.ComponentModel.INotifyPropertyChanged
        {
            private string _title, _message, _innerMessageDetails;
            /// <summary>
            /// These fields start as Visible, the enum's zero value; SetButtonVisibility only
            /// collapses buttons, so any button it leaves alone stays shown.
            /// </summary>
            private Visibility _yesNoVisibility, _cancelVisibility, _okVisibility, _closeVisibility, _showDetails;
            /// <summary>
            /// Each command is created on its first get and then cached, so repeated binding reads
            /// receive the same instance.
            /// </summary>
            private ICommand _yesCommand, _noCommand, _cancelCommand, _closeCommand, _okCommand;
            /// <summary>
            /// Assigned last in the constructor; the commands read it only when they execute, which
            /// happens after construction.
            /// </summary>
            private readonly DetailMessageBox _view;
            private ImageSource _messageImageSource;

            public string Title
            {
                get { return _title; }
                set
                {
                    // Equal values are ignored, so no change event is raised for them.
                    if (_title == value) return;
                    _title = value;
                    NotifyPropertyChange("Title");
                }
            }

            public string Message
            {
                get { return _message; }
                set
                {
                    if (_message == value) return;
                    _message = value;
                    NotifyPropertyChange("Message");
                }
            }

            public string InnerMessageDetails
            {
                get { return _innerMessageDetails; }
                set
                {
                    if (_innerMessageDetails == value) return;
                    _innerMessageDetails = value;
                    NotifyPropertyChange("InnerMessageDetails");
                }
            }

            public ImageSource MessageImageSource
            {
                get { return _messageImageSource; }
                set
                {
                    // Unlike the other setters, this one raises the change event even when the
                    // same image is assigned again.
                    _messageImageSource = value;
                    NotifyPropertyChange("MessageImageSource");
                }
            }

            public Visibility YesNoVisibility
            {
                get { return _yesNoVisibility; }
                set
                {
                    if (_yesNoVisibility == value) return;
                    _yesNoVisibility = value;
                    NotifyPropertyChange("YesNoVisibility");
                }
            }

            public Visibility CancelVisibility
            {
                get { return _cancelVisibility; }
                set
                {
                    if (_cancelVisibility == value) return;
                    _cancelVisibility = value;
                    NotifyPropertyChange("CancelVisibility");
                }
            }

            public Visibility OkVisibility
            {
                get { return _okVisibility; }
                set
                {
                    if (_okVisibility == value) return;
                    _okVisibility = value;
                    NotifyPropertyChange("OkVisibility");
                }
            }

            public Visibility CloseVisibility
            {
                get { return _closeVisibility; }
                set
                {
                    if (_closeVisibility == value) return;
                    _closeVisibility = value;
                    NotifyPropertyChange("CloseVisibility");
                }
            }

            public Visibility ShowDetails
            {
                get { return _showDetails; }
                set
                {
                    if (_showDetails == value) return;
                    _showDetails = value;
                    NotifyPropertyChange("ShowDetails");
                }
            }

            public ICommand YesCommand
            {
                // Each command records its result on the window and then closes it; ShowDialog
                // then returns and Show reads that result.
                get { return _yesCommand ?? (_yesCommand = new DelegateCommand(() =>
                    {
                        _view.Result = MessageBoxResult.Yes;
                        _view.Close();
                    })); }
            }

            public ICommand NoCommand
            {
                get
                {
                    return _noCommand ?? (_noCommand = new DelegateCommand(() =>
                        {
                            _view.Result = MessageBoxResult.No;
                            _view.Close();
                        }));
                }
            }

            public ICommand CancelCommand
            {
                get
                {
                    return _cancelCommand ?? (_cancelCommand = new DelegateCommand(() =>
                        {
                            _view.Result = MessageBoxResult.Cancel;
                            _view.Close();
                        }));
                }
            }

            public ICommand CloseCommand
            {
                get
                {
                    return _closeCommand ?? (_closeCommand = new DelegateCommand(() =>
                        {
                            _view.Result = MessageBoxResult.Close;
                            _view.Close();
                        }));
                }
            }

            public ICommand OkCommand
            {
                get
                {
                    return _okCommand ?? (_okCommand = new DelegateCommand(() =>
                        {
                            _view.Result = MessageBoxResult.Ok;
                            _view.Close();
                        }));
                }
            }

            /// <summary>
            /// Order matters: InnerMessageDetails must be assigned before SetButtonVisibility,
            /// which derives ShowDetails from it.
            /// </summary>
            public MessageBoxViewModel(DetailMessageBox view, string title, string message, string innerMessage, MessageBoxButton buttonOption, MessageBoxImage image)
            {
                Title = title;
                Message = message;
                InnerMessageDetails = innerMessage;

                SetButtonVisibility(buttonOption);
                SetImageSource(image);

                _view = view;
            }

            private void NotifyPropertyChange(string property)
            {
                // During construction the DataContext is not yet set and nothing is subscribed, so
                // these early changes raise nothing; the bindings read the values when they
                // attach.
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(property));
                }
            }

            /// <summary>
            /// Only hides buttons; e.g. YesNoCancel collapses Ok and Close, leaving Yes, No and
            /// Cancel visible. Yes and No share one visibility, so they are always shown or hidden
            /// together.
            /// </summary>
            private void SetButtonVisibility(MessageBoxButton buttonOption)
            {
                switch (buttonOption)
                {
                    case MessageBoxButton.YesNo:
                        CancelVisibility = OkVisibility = CloseVisibility = Visibility.Collapsed;
                        break;

                    case MessageBoxButton.YesNoCancel:
                        OkVisibility = CloseVisibility = Visibility.Collapsed;
                        break;

                    case MessageBoxButton.OkCancel:
                        YesNoVisibility = CloseVisibility = Visibility.Collapsed;
                        break;

                    case MessageBoxButton.Ok:
                        CancelVisibility = YesNoVisibility = CloseVisibility = Visibility.Collapsed;
                        break;

                    case MessageBoxButton.OkClose:
                        CancelVisibility = YesNoVisibility = Visibility.Collapsed;
                        break;

                    // Reached for Close, leaving only the close button visible.
                    default:
                        OkVisibility = CancelVisibility = YesNoVisibility = Visibility.Collapsed;
                        break;
                }

                // The details pane is shown only when the detail text is non-null and non-empty.
                ShowDetails = (string.IsNullOrEmpty(InnerMessageDetails)) ? Visibility.Collapsed : Visibility.Visible;
            }

            /// <summary>
            /// Maps the image option to a pack URI for an image resource in the application
            /// assembly.
            /// </summary>
            private void SetImageSource(MessageBoxImage image)
            {
                string uri;

                switch (image)
                {
                    case MessageBoxImage.Alert:
                        uri = "pack://application:,,,/Resources/MessageBoxAlert.png";
                        break;

                    case MessageBoxImage.Error:
                        uri = "pack://application:,,,/Resources/MessageBoxError.png";
                        break;

                    case MessageBoxImage.Information:
                        uri = "pack://application:,,,/Resources/MessageBoxInfo.png";
                        break;

                    case MessageBoxImage.Ok:
                        uri = "pack://application:,,,/Resources/MessageBoxOk.png";
                        break;

                    case MessageBoxImage.Question:
                        uri = "pack://application:,,,/Resources/MessageBoxQuestion.png";
                        break;

                    default:
                        uri = "pack://application:,,,/Resources/MessageBoxDefault.png";
                        break;
                }

                var url = new Uri(uri, UriKind.RelativeOrAbsolute);
                MessageImageSource = new BitmapImage(url);
            }

            public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        }

        #endregion

        #region Window Properties

        /// <summary>
        /// The native window handle first exists here, so the style change has to wait until now
        /// and cannot run in the constructor.
        /// </summary>
        protected override void OnSourceInitialized(System.EventArgs e)
        {
            IconHelper.RemoveIcon(this); // hide icon
        }

        /// <summary>
        /// Win32 helpers that change the native window styles behind a WPF window.
        /// </summary>
        protected static class IconHelper
        {
            #region dll imports

            private const int GWL_EXSTYLE = -20;
            private const int WS_EX_DLGMODALFRAME = 0x0001;
            private const int SWP_NOSIZE = 0x0001;
            private const int SWP_NOMOVE = 0x0002;
            private const int SWP_NOZORDER = 0x0004;
            private const int SWP_FRAMECHANGED = 0x0020;
            private const uint WM_SETICON = 0x0080;

            [DllImport("user32.dll", EntryPoint = "GetWindowLong")]
            private static extern int GetWindowLong(IntPtr hwnd, int index);

            [DllImport("user32.dll", EntryPoint = "SetWindowLong")]
            private static extern int SetWindowLong(IntPtr hwnd, int index, int newStyle);

            [DllImport("user32.dll", EntryPoint = "SetWindowPos")]
            private static extern bool SetWindowPos(IntPtr hwnd, IntPtr hwndInsertAfter, int x, int y, int width, int height, uint flags);

            [DllImport("user32.dll", EntryPoint = "SendMessage")]
            private static extern IntPtr SendMessage(IntPtr hwnd, uint msg, IntPtr wParam, IntPtr lParam);

            #endregion

            /// <summary>
            /// Adding the dialog-modal-frame extended style drops the caption icon. SetWindowPos
            /// with SWP_FRAMECHANGED, together with the no-move, no-size and no-zorder flags, makes
            /// the frame recalculate without moving, resizing or reordering the window.
            /// </summary>
            public static void RemoveIcon(Window window)
            {
                var hwnd = new WindowInteropHelper(window).Handle;

                // The existing extended style is read and OR-ed with the new bit, so the other
                // extended style bits are kept.
                var extendedStyle = GetWindowLong(hwnd, GWL_EXSTYLE);
                SetWindowLong(hwnd, GWL_EXSTYLE, extendedStyle | WS_EX_DLGMODALFRAME);
                SetWindowPos(hwnd, IntPtr.Zero, 0, 0, 0, 0, SWP_NOMOVE | SWP_NOSIZE | SWP_NOZORDER | SWP_FRAMECHANGED);
            }
        }

        #endregion
    }
}
