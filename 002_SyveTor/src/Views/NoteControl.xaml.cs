/*
 * Holds one note, with a timestamp, a caption and a rich-text range, for binding in the note view.
 * Caption and document changes raise PropertyChanged only when the new value differs. The
 * timestamp is exposed only as a formatted string, and changing it raises no notification.
 */
namespace SyveTor.Views
{
    using System;
    using System.ComponentModel;
    using System.Globalization;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Documents;
    using SyveTor.Model;

    public class NoteEntry : INotifyPropertyChanged
    {
        #region Properties
        public string NoteTime
	    {
		    // Formats as day.month.year hour:minute with the invariant culture, so the output does
		    // not depend on the user's regional settings.
		    get { return _noteTime.ToString("dd.MM.yyyy HH:mm",CultureInfo.InvariantCulture); }
	    }

        public string NoteCaption
        {
            get
            {
                return this.noteCaption;
            }

            set
            {
                // String inequality compares contents, so assigning an equal caption raises no
                // notification.
                if (this.noteCaption != value)
                {
                    this.noteCaption = value;
                    this.NotifyPropertyChanged("NoteCaption");
                }
            }
        }

        public TextRange Document
        {
            get
            {
                return this.document;
            }

            set
            {
                if (this.document != value)
                {
                    this.document = value;
                    this.NotifyPropertyChanged("Document");
                }
            }
        }
        #endregion

        #region Methods
        private void NotifyPropertyChanged(string property)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(property));
            }
        }
        #endregion

        #region Events
        public event PropertyChangedEventHandler PropertyChanged;
        #endregion

        #region Attributes
        private DateTime _noteTime;
        private string noteCaption;
        private TextRange document;
        #endregion

        #region Constructors
        public void SetNoteTime(DateTime time) 
        {
            // Writes the field directly, so bound views of NoteTime are not told of the change.
            this._noteTime = time;
        }

        public NoteEntry(DateTime nodeTime, string noteCaption)
        {
            // Goes through the setter, which raises PropertyChanged, though no handler can be
            // attached yet during construction.
            this.NoteCaption = noteCaption;
            this._noteTime = nodeTime;
        }

        public NoteEntry(TextRange document)
        {
            // This constructor leaves the caption null and the timestamp at its default DateTime
            // value.
            this.Document = document;
        }
        #endregion
    }
}
