/*
 * Exposes a Project's settings for data binding. Most properties read and write CurrentProject
 * directly and raise PropertyChanged. Changing ProjectName also rewrites the main window title.
 * Notes go through AddNote, which timestamps and stores an entry, and LoadNote, which swaps the
 * project details grid for a note editor. Every member dereferences CurrentProject, and the note
 * and title code also need its MainApp window.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using SyveTor.Model;
using SyveTor.StringTables;
using SyveTor.Views;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace SyveTor.Factory.Controller
{
	public class ProjectSettingsController : INotifyPropertyChanged
	{
		private Project _currentProject;

		public ProjectSettingsController(Project currentProject)
		{
			CurrentProject = currentProject;
		}

		public Project CurrentProject
		{
			get{return _currentProject;}
			set{_currentProject = value; NotifyPropertyChanged("CurrentProject");}
		}

		public string ProjectName
		{
			get { return CurrentProject.ProjectName; }
			set 
			{ 
				CurrentProject.ProjectName = value;
				// The title is built from product name, assembly version, company name and project
				// name. It is rebuilt on each rename, so the window always shows the current name.
				_currentProject.MainApp.MainWindow.Title = Resources.ProductName + Assembly.GetExecutingAssembly().GetName().Version + " - " + Resources.ManufacturerCompanyName + " - " + CurrentProject.ProjectName;
				NotifyPropertyChanged("ProjectName"); 
			}
		}

		public string CustomerAddress
		{
			get{return CurrentProject.CustomerAddress;}
			set{ CurrentProject.CustomerAddress = value; NotifyPropertyChanged("CustomerAddress"); }
		}

		public string ProjectVersion
		{
			get { return CurrentProject.ProjectVersion; }
			set { CurrentProject.ProjectVersion = value; NotifyPropertyChanged("ProjectVersion"); }
		}

		/// <summary>
		/// The date properties and BacnetExplorerVersion are read-only here and never raise
		/// PropertyChanged. Bound views only see a changed value after CurrentProject itself is set
		/// again.
		/// </summary>
		public string CreationDate
		{
			get { return CurrentProject.CreationDate; }
		}

		public string LastEditDate
		{
			get { return CurrentProject.LastEditDate; }
		}

		public List<NoteEntry> Notes
		{
			get { return CurrentProject.Notes; }
		}

		public string EditingPerson
		{
			get{return CurrentProject.EditingPerson;}
			set{ CurrentProject.EditingPerson = value; NotifyPropertyChanged("EditingPerson");}
		}

		public string BacnetExplorerVersion
		{
			get{return CurrentProject.BacnetExplorerVersion;}
		}

		public string ContactPerson
		{
			get{return CurrentProject.ContactPerson;}
			set{CurrentProject.ContactPerson=value; NotifyPropertyChanged("ContactPerson");}
		}

		public string CustomerName
		{
			get{return CurrentProject.CustomerName;}
			set{CurrentProject.CustomerName = value; NotifyPropertyChanged("CustomerName");}
		}

		public void AddNote(NoteEntry entry, TextRange document, string caption)
		{
			// Stamps the note with local time before storing it. The caption overwrites any
			// caption already on the entry.
			DateTime date = DateTime.Now;
			entry.SetNoteTime(date);
			entry.NoteCaption = caption;
			CurrentProject.AddNode(entry);
			// Refreshes the notes list so the new entry shows at once.
			CurrentProject.MainApp.AppMainWindow.RefreshNotes();
		}

		public void LoadNote(NoteEntry noteEntry)
		{
			// Removes whatever the grid held, so the note editor is its only child.
			CurrentProject.MainApp.AppMainWindow.projectDetailsMainGrid.Children.Clear();
            BACnetEditNoteEntryView newNote = new BACnetEditNoteEntryView(noteEntry);
            // Refreshes the notes list once the editor leaves the tree, so edits made in it show
            // in the list.
            newNote.Unloaded                += noteView_Unloaded;
            // Places the editor at the grid origin spanning three columns and three rows.
            Grid.SetColumn(newNote, 0);
            Grid.SetColumnSpan(newNote, 3);
            Grid.SetRow(newNote, 0);
            Grid.SetRowSpan(newNote, 3);
            CurrentProject.MainApp.AppMainWindow.projectDetailsMainGrid.Children.Add(newNote);
            CurrentProject.MainApp.AppMainWindow.projectDetailsMainGrid.Visibility = Visibility.Visible;
            CurrentProject.MainApp.AppMainWindow.RefreshNotes();
		}

        void noteView_Unloaded(object sender, RoutedEventArgs e)
        {
            CurrentProject.MainApp.AppMainWindow.RefreshNotes();
        }

		public event PropertyChangedEventHandler PropertyChanged;

		protected void NotifyPropertyChanged(String name)
		{
			// Copies the handler to a local first, so an unsubscribe after the null check can't
			// leave a null delegate to call.
			PropertyChangedEventHandler handler = PropertyChanged;
			if (handler != null)
			{
				handler(this, new PropertyChangedEventArgs(name));
			}
		}
	}
}
