/*
 * Shows a BACnet week schedule as two rows of seven day views, one for the dates of the selected
 * week and one for the repeating weekly program, and relays their mouse and drop events to the
 * host. Callers reset the grid with ClearAllTimes, place marks with SetTime,
 * SetDaysWithEffectivePeriod and SetWildcardInfo, then call Paint so every view draws. Each
 * distinct value gets its own color from the palette in _usedBrushes, which SetTime fills on first
 * use and ClearAllTimes rebuilds. SelectedDate picks the week shown, and its setter raises change
 * events for the derived week number, range text and start and end dates that the XAML binds to.
 */
namespace SyveTor.Controls.Schedule
{
  using System.Collections.Generic;
  using System.ComponentModel;
  using System.Globalization;
  using System.Linq;
  using System.Windows;
  using System.Windows.Controls;
  using System.Windows.Input;
  using System.Windows.Media;

  using SyveTor.Factory.Controller.BACnet;
  using SyveTor.Model;

  using SolreZo.BACnet.BACnetBaseLibrary;

  /// <summary>
  /// Interaction logic for WeeklySchedule.xaml
  /// </summary>
  public partial class WeeklySchedule : UserControl, INotifyPropertyChanged
  {
    /// <summary>
    /// Date-specific row, one view per weekday; these views only report clicks and edit
    /// double-clicks, and no WeekDay is set on them.
    /// </summary>
    private readonly WeekDayView _montag = new WeekDayView();
    private readonly WeekDayView _dienstag = new WeekDayView();
    private readonly WeekDayView _mittwoch = new WeekDayView();
    private readonly WeekDayView _donnerstag = new WeekDayView();
    private readonly WeekDayView _freitag = new WeekDayView();
    private readonly WeekDayView _samstag = new WeekDayView();
    private readonly WeekDayView _sonntag = new WeekDayView();

    /// <summary>
    /// Weekly row; unlike the date row, each of these views is tagged with its WeekDay and also
    /// reports double-clicks for new entries and drops.
    /// </summary>
    private readonly WeekDayView _montagweekly = new WeekDayView();
    private readonly WeekDayView _dienstagweekly = new WeekDayView();
    private readonly WeekDayView _mittwochweekly = new WeekDayView();
    private readonly WeekDayView _donnerstagWeekly = new WeekDayView();
    private readonly WeekDayView _freitagWeekly = new WeekDayView();
    private readonly WeekDayView _samstagWeekly = new WeekDayView();
    private readonly WeekDayView _sonntagWeekly = new WeekDayView();

    private System.DateTime _selectedDate;
    /// <summary>
    /// Palette that maps each brush to the value it currently shows; the placeholder strings
    /// xxNULLxx and xxDefaultxx mark a free slot and the shared fallback color.
    /// </summary>
    private Dictionary<Brush, object> _usedBrushes;

    public WeeklySchedule()
    {
      InitializeComponent();
      // The control is its own binding source, so the XAML reads SelectedDate, SelectedKW,
      // SelectedWeek, StartOfWeek and EndOfWeek directly from it.
      DataContext = this;

      // _selectedDate starts as DateTime.MinValue, so this assignment always passes the setter's
      // inequality check and raises every change notification once.
      SelectedDate = System.DateTime.Today;

      this.InitializeWeekDayViews();
      // The palette must exist before SetTime or ClearAllTimes runs, because both read
      // _usedBrushes without a null check.
      this.InitializeColors();
    }

    /// <summary>
    /// Subscribes the control to each day view's events and places each view into its named content
    /// host from the XAML, matching the views to hosts one by one.
    /// </summary>
    private void InitializeWeekDayViews()
    {
      this.Montag.TimeClicked += this.Tag_TimeClicked;
      this.Montag.TimeDoubleClickedForEdit += this.Tag_TimeDoubleClickedForEdit;
      this.ctrlMo.Content = this.Montag;

      this.Dienstag.TimeClicked += this.Tag_TimeClicked;
      this.Dienstag.TimeDoubleClickedForEdit += this.Tag_TimeDoubleClickedForEdit;
      this.ctrlDi.Content = this.Dienstag;

      this.Mittwoch.TimeClicked += this.Tag_TimeClicked;
      this.Mittwoch.TimeDoubleClickedForEdit += this.Tag_TimeDoubleClickedForEdit;
      this.ctrlMi.Content = this.Mittwoch;

      this.Donnerstag.TimeClicked += this.Tag_TimeClicked;
      this.Donnerstag.TimeDoubleClickedForEdit += this.Tag_TimeDoubleClickedForEdit;
      this.ctrlDo.Content = this.Donnerstag;

      this.Freitag.TimeClicked += this.Tag_TimeClicked;
      this.Freitag.TimeDoubleClickedForEdit += this.Tag_TimeDoubleClickedForEdit;
      this.ctrlFr.Content = this.Freitag;

      this.Samstag.TimeClicked += this.Tag_TimeClicked;
      this.Samstag.TimeDoubleClickedForEdit += this.Tag_TimeDoubleClickedForEdit;
      this.ctrlSa.Content = this.Samstag;

      this.Sonntag.TimeClicked += this.Tag_TimeClicked;
      this.Sonntag.TimeDoubleClickedForEdit += this.Tag_TimeDoubleClickedForEdit;
      this.ctrlSo.Content = this.Sonntag;

      // Setting WeekDay here lets a weekly view pass its own weekday along when it raises
      // TimeDoubleClickedForNew.
      this.MontagWeekly.WeekDay = WeekDay.Monday;
      this.MontagWeekly.TimeClicked += this.Tag_TimeClicked;
      this.MontagWeekly.TimeDoubleClickedForEdit += this.Tag_TimeDoubleClickedForEdit;
      this.MontagWeekly.TimeDoubleClickedForNew += this.Tag_TimeDoubleClickedForNew;
      this.MontagWeekly.TimeDroped += this.Tag_TimeDroped;
      this.ctrlMoW.Content = this.MontagWeekly;

      this.DienstagWeekly.WeekDay = WeekDay.Tuesday;
      this.DienstagWeekly.TimeClicked += this.Tag_TimeClicked;
      this.DienstagWeekly.TimeDoubleClickedForEdit += this.Tag_TimeDoubleClickedForEdit;
      this.DienstagWeekly.TimeDoubleClickedForNew += this.Tag_TimeDoubleClickedForNew;
      this.DienstagWeekly.TimeDroped += this.Tag_TimeDroped;
      this.ctrlDiW.Content = this.DienstagWeekly;

      this.MittwochWeekly.WeekDay = WeekDay.Wednesday;
      this.MittwochWeekly.TimeClicked += this.Tag_TimeClicked;
      this.MittwochWeekly.TimeDoubleClickedForEdit += this.Tag_TimeDoubleClickedForEdit;
      this.MittwochWeekly.TimeDoubleClickedForNew += this.Tag_TimeDoubleClickedForNew;
      this.MittwochWeekly.TimeDroped += this.Tag_TimeDroped;
      this.ctrlMiW.Content = this.MittwochWeekly;

      this.DonnerstagWeekly.WeekDay = WeekDay.Thursday;
      this.DonnerstagWeekly.TimeClicked += this.Tag_TimeClicked;
      this.DonnerstagWeekly.TimeDoubleClickedForEdit += this.Tag_TimeDoubleClickedForEdit;
      this.DonnerstagWeekly.TimeDoubleClickedForNew += this.Tag_TimeDoubleClickedForNew;
      this.DonnerstagWeekly.TimeDroped += this.Tag_TimeDroped;
      this.ctrlDoW.Content = this.DonnerstagWeekly;

      this.FreitagWeekly.WeekDay = WeekDay.Friday;
      this.FreitagWeekly.TimeClicked += this.Tag_TimeClicked;
      this.FreitagWeekly.TimeDoubleClickedForEdit += this.Tag_TimeDoubleClickedForEdit;
      this.FreitagWeekly.TimeDoubleClickedForNew += this.Tag_TimeDoubleClickedForNew;
      this.FreitagWeekly.TimeDroped += this.Tag_TimeDroped;
      this.ctrlFrW.Content = this.FreitagWeekly;

      this.SamstagWeekly.WeekDay = WeekDay.Saturday;
      this.SamstagWeekly.TimeClicked += this.Tag_TimeClicked;
      this.SamstagWeekly.TimeDoubleClickedForEdit += this.Tag_TimeDoubleClickedForEdit;
      this.SamstagWeekly.TimeDoubleClickedForNew += this.Tag_TimeDoubleClickedForNew;
      this.SamstagWeekly.TimeDroped += this.Tag_TimeDroped;
      this.ctrlSaW.Content = this.SamstagWeekly;

      this.SonntagWeekly.WeekDay = WeekDay.Sunday;
      this.SonntagWeekly.TimeClicked += this.Tag_TimeClicked;
      this.SonntagWeekly.TimeDoubleClickedForEdit += this.Tag_TimeDoubleClickedForEdit;
      this.SonntagWeekly.TimeDoubleClickedForNew += this.Tag_TimeDoubleClickedForNew;
      this.SonntagWeekly.TimeDroped += this.Tag_TimeDroped;
      this.ctrlSoW.Content = this.SonntagWeekly;
    }

    /// <summary>
    /// Relays a new-entry double-click from any weekly view; nothing happens when no host has
    /// subscribed.
    /// </summary>
    private void Tag_TimeDoubleClickedForNew(
      BACnetspecialEventData eventData, System.DateTime timeClicked, WeekDay weekDay, MouseButtonEventArgs e)
    {
      if (TimeDoubleClickedForNew != null)
      {
        TimeDoubleClickedForNew(eventData, timeClicked, weekDay, e);
      }
    }

    /// <summary>
    /// Relays a drop onto a weekly view with the dragged marker and the target time.
    /// </summary>
    private void Tag_TimeDroped(ScheduleMarkerHelper markerHelperDraged, System.DateTime timeDropedTo, DragEventArgs e)
    {
      if (TimeDroped != null)
      {
        TimeDroped(markerHelperDraged, timeDropedTo, e);
      }
    }

    /// <summary>
    /// Edit double-clicks from both rows end up in this single handler, so the host cannot tell
    /// which row the click came from except through the marker helper.
    /// </summary>
    private void Tag_TimeDoubleClickedForEdit(ScheduleMarkerHelper markerHelper, MouseButtonEventArgs e)
    {
      if (TimeDoubleClickedForEdit != null)
      {
        TimeDoubleClickedForEdit(markerHelper, e);
      }
    }

    /// <summary>
    /// Relays single clicks from all fourteen views.
    /// </summary>
    private void Tag_TimeClicked(ScheduleMarkerHelper markerHelper, MouseButtonEventArgs e)
    {
      if (TimeClicked != null)
      {
        this.TimeClicked(markerHelper, e);
      }
    }

    /// <summary>
    /// TimeClicked and TimeDoubleClickedForEdit share one delegate type, so one host handler can
    /// serve both.
    /// </summary>
    public event TimeClickedEventHandler TimeClicked;

    public event TimeClickedEventHandler TimeDoubleClickedForEdit;

    public event TimeNewClickedEventHandler TimeDoubleClickedForNew;

    public event TimeDropedEventHandler TimeDroped;

    /// <summary>
    /// Builds a fresh palette of twelve brushes: eleven free slots marked xxNULLxx and one fallback
    /// marked xxDefaultxx, which no value ever takes over. Calling it again drops every earlier
    /// value-to-color assignment.
    /// </summary>
    private void InitializeColors()
    {
      BrushConverter bc = new BrushConverter();
      // Brushes created by the converter are separate objects, so each one is a distinct key.
      this._usedBrushes = new Dictionary<Brush, object>
                            {
                                { (Brush)bc.ConvertFromString("#B5A500"), "xxNULLxx" },
                                { (Brush)bc.ConvertFromString("#FFF78E"), "xxNULLxx" },
                                { (Brush)bc.ConvertFromString("#FFEE00"), "xxNULLxx" },
                                { (Brush)bc.ConvertFromString("#FF7777"), "xxNULLxx" },
                                { (Brush)bc.ConvertFromString("#FF0000"), "xxNULLxx" },
                                { (Brush)bc.ConvertFromString("#960200"), "xxNULLxx" },
                                { (Brush)bc.ConvertFromString("#77FF7A"), "xxNULLxx" },
                                { (Brush)bc.ConvertFromString("#00D307"), "xxNULLxx" },
                                { (Brush)bc.ConvertFromString("#007F06"), "xxNULLxx" },
                                { (Brush)bc.ConvertFromString("#000D82"), "xxNULLxx" },
                                { (Brush)bc.ConvertFromString("#0019FF"), "xxNULLxx" },
                                { (Brush)bc.ConvertFromString("#8793FF"), "xxDefaultxx" }
                              };
    }

    #region PROPERTIES

    /// <summary>
    /// Read-only access to the fourteen views created above. The instances never change, so the
    /// event wiring done in the constructor stays valid for the control's lifetime.
    /// </summary>
    private WeekDayView Montag
    {
      get { return _montag; }
    }

    private WeekDayView Dienstag
    {
      get { return _dienstag; }
    }

    private WeekDayView Mittwoch
    {
      get { return _mittwoch; }
    }

    private WeekDayView Donnerstag
    {
      get { return _donnerstag; }
    }

    private WeekDayView Freitag
    {
      get { return _freitag; }
    }

    private WeekDayView Samstag
    {
      get { return _samstag; }
    }

    private WeekDayView Sonntag
    {
      get { return _sonntag; }
    }

    private WeekDayView MontagWeekly
    {
      get { return _montagweekly; }
    }

    private WeekDayView DienstagWeekly
    {
      get { return _dienstagweekly; }
    }

    private WeekDayView MittwochWeekly
    {
      get { return _mittwochweekly; }
    }

    private WeekDayView DonnerstagWeekly
    {
      get { return _donnerstagWeekly; }
    }

    private WeekDayView FreitagWeekly
    {
      get { return _freitagWeekly; }
    }

    private WeekDayView SamstagWeekly
    {
      get { return _samstagWeekly; }
    }

    private WeekDayView SonntagWeekly
    {
      get { return _sonntagWeekly; }
    }

    /// <summary>
    /// The week shown is the Monday-to-Sunday span that contains this date.
    /// </summary>
    public System.DateTime SelectedDate
    {
      get
      {
        return this._selectedDate;
      }

      set
      {
        // Notifies only on a real change. It also raises events for the four derived properties,
        // which have no setters and would otherwise not refresh in bound UI.
        if (this._selectedDate != value)
        {
          this._selectedDate = value;
          Notify("SelectedDate");
          Notify("SelectedKW");
          Notify("SelectedWeek");
          Notify("StartOfWeek");
          Notify("EndOfWeek");
        }
      }
    }

    /// <summary>
    /// Calendar week number. It uses the current culture's week rule and first day, which can
    /// differ from the fixed Monday start used by StartOfWeek, so near a year boundary the number
    /// follows the culture rather than the displayed Monday.
    /// </summary>
    public int SelectedKW
    {
      get
      {
        CultureInfo ci = System.Globalization.CultureInfo.CurrentCulture;
        return ci.Calendar.GetWeekOfYear(this.SelectedDate, ci.DateTimeFormat.CalendarWeekRule, ci.DateTimeFormat.FirstDayOfWeek);
      }
    }

    /// <summary>
    /// Midnight of the Monday on or before SelectedDate.
    /// </summary>
    public System.DateTime StartOfWeek
    {
      get
      {
        return GetStartOfWeek(this.SelectedDate, System.DayOfWeek.Monday);
      }
    }

    /// <summary>
    /// Midnight of the Sunday six days after StartOfWeek, not the end of that day.
    /// </summary>
    public System.DateTime EndOfWeek
    {
      get
      {
        return GetStartOfWeek(this.SelectedDate, System.DayOfWeek.Monday).AddDays(6);
      }
    }

    /// <summary>
    /// Builds the header text as two dd.MM.yyyy dates joined by " - ", from Monday to the following
    /// Sunday.
    /// </summary>
    public string SelectedWeek
    {
      get
      {
        var firstDayOfWeek = GetStartOfWeek(this.SelectedDate, System.DayOfWeek.Monday);
        return firstDayOfWeek.ToString("dd.MM.yyyy") + " - " + firstDayOfWeek.AddDays(6).ToString("dd.MM.yyyy");
      }
    }

    #endregion

    #region FUNCTIONALITY

    /// <summary>
    /// Steps back from dt to the most recent given weekday, returning dt itself if it already falls
    /// on that day, with the time cut off.
    /// </summary>
    public System.DateTime GetStartOfWeek(System.DateTime dt, System.DayOfWeek startOfWeek)
    {
      // DayOfWeek counts Sunday as 0 and Monday as 1, so for a Monday start a Wednesday gives 3 -
      // 1 = 2, two days back.
      int diff = (int)dt.DayOfWeek - (int)startOfWeek;

      // A Sunday gives 0 - 1 = -1; adding 7 makes it 6, so Sunday maps to the Monday six days
      // earlier, not the next one.
      if (diff < 0)
      {
        diff = diff + 7;
      }

      // Date strips the time of day, so every date within one week gives the same key.
      return dt.AddDays(-1 * diff).Date;
    }

    /// <summary>
    /// Marks each day of the displayed week that lies outside the effective period with a "---"
    /// entry in the date row. Call it after ClearAllTimes and before Paint.
    /// </summary>
    public void SetDaysWithEffectivePeriod(BACnetDateRange effectivePeriod, string scheduleDefault)
    {
      for (int i = 0; i < 7; i++)
      {
        // The period check does not depend on i, so an invalid period skips all seven days and the
        // method changes nothing.
        if (!Tools.DateLists.CheckForValidEffectivePeriod(effectivePeriod))
        {
          continue;
        }

        // Converts the loop index straight into a WeekDay value, so the enum's numbering has to
        // line up with the day offsets from Monday used on the next line.
        WeekDay weekday = (WeekDay)System.Enum.ToObject(typeof(WeekDay), i);
        System.DateTime dateTimeStart = StartOfWeek.AddDays(i);
        List<System.DateTime> validDates = new List<System.DateTime>();
        // When CheckDayForDateRange adds nothing to validDates, the day counts as outside the
        // period.
        Tools.DateLists.CheckDayForDateRange(effectivePeriod, validDates, dateTimeStart);

        // A day inside the period keeps whatever SetTime already placed on it.
        if (validDates.Count != 0)
        {
          continue;
        }

        // Puts one "---" mark at midnight in the date row only (isWeekly is false). Because "---"
        // is not null, scheduleDefault never replaces it, and the value takes a palette color like
        // any other.
        this.SetTime(new System.DateTime(2000, 1, 1, 0, 0, 0), "---", weekday, scheduleDefault, false, null);
      }
    }

    /// <summary>
    /// Shows the validity indicator for one weekday. A weekly call turns on both the weekly and the
    /// date-row indicator; a non-weekly call turns on only the date-row one. Nothing here hides an
    /// indicator again, which only ClearAllTimes does.
    /// </summary>
    public void SetWildcardInfo(WeekDay weekday, bool isWeekly)
    {
      switch (weekday)
      {
        case WeekDay.Monday:
          // The weekly indicator is shown only when asked for; the date-row indicator below is
          // shown in both cases.
          if (isWeekly)
          {
            this.validMoW.Visibility = Visibility.Visible;
          }

          this.validMo.Visibility = Visibility.Visible;
          break;
        case WeekDay.Tuesday:
          if (isWeekly)
          {
            this.validDiW.Visibility = Visibility.Visible;
          }

          this.validDi.Visibility = Visibility.Visible;
          break;
        case WeekDay.Wednesday:
          if (isWeekly)
          {
            this.validMiW.Visibility = Visibility.Visible;
          }

          this.validMi.Visibility = Visibility.Visible;
          break;
        case WeekDay.Thursday:
          if (isWeekly)
          {
            this.validDoW.Visibility = Visibility.Visible;
          }

          this.validDo.Visibility = Visibility.Visible;
          break;
        case WeekDay.Friday:
          if (isWeekly)
          {
            this.validFrW.Visibility = Visibility.Visible;
          }

          this.validFr.Visibility = Visibility.Visible;
          break;
        case WeekDay.Saturday:
          if (isWeekly)
          {
            this.validSaW.Visibility = Visibility.Visible;
          }

          this.validSa.Visibility = Visibility.Visible;
          break;
        case WeekDay.Sunday:
          if (isWeekly)
          {
            this.validSoW.Visibility = Visibility.Visible;
          }

          this.validSo.Visibility = Visibility.Visible;
          break;
      }
    }

    /// <summary>
    /// Adds one mark to the view for the given weekday and row, colored by value. The value falls
    /// back to scheduleDefault and then to the text "NULL", so a marker is always drawn with some
    /// label.
    /// </summary>
    public void SetTime(
      System.DateTime time,
      object value,
      WeekDay weekday,
      object scheduleDefault,
      bool isWeekly,
      ScheduleMarkerHelper scheduleMarkerHelper)
    {
      // A null value takes the schedule's default; if that is also null, the next check supplies
      // "NULL".
      if (value == null)
      {
        value = scheduleDefault;
      }

      if (value == null)
      {
        value = "NULL";
      }

      // Values are compared by their ToString text, so two different objects with the same text
      // share one color. When nothing matches, the returned pair has a null Key.
      var brush = this._usedBrushes.FirstOrDefault(p => p.Value.ToString() == value.ToString());
      // First sighting of this value: it claims the first free xxNULLxx slot, so later calls with
      // the same text find that brush above. For example, with eleven free slots the twelfth
      // distinct value finds none and gets the xxDefaultxx brush.
      if (brush.Key == null)
      {
        brush = this._usedBrushes.FirstOrDefault(p => p.Value.ToString() == "xxNULLxx");
        if (brush.Key == null)
        {
          // The fallback brush is not reassigned, so every value past the eleventh shares this one
          // color.
          brush = this._usedBrushes.FirstOrDefault(p => p.Value.ToString() == "xxDefaultxx");
        }
        else
        {
          // Replacing only the value keeps the key set unchanged while recording which value now
          // owns this brush.
          this._usedBrushes[brush.Key] = value;
        }
      }

      // A weekday outside the seven cases places no mark. Non-weekly marks go to the date row, and
      // the last argument tells the view which row it is.
      switch (weekday)
      {
        case WeekDay.Monday:
          if (isWeekly)
          {
            MontagWeekly.SetMarkingsTemporary(time, brush.Key, value.ToString(), scheduleMarkerHelper, true);
          }
          else
          {
            Montag.SetMarkingsTemporary(time, brush.Key, value.ToString(), scheduleMarkerHelper, false);
          }

          break;
        case WeekDay.Tuesday:
          if (isWeekly)
          {
            DienstagWeekly.SetMarkingsTemporary(time, brush.Key, value.ToString(), scheduleMarkerHelper, true);
          }
          else
          {
            Dienstag.SetMarkingsTemporary(time, brush.Key, value.ToString(), scheduleMarkerHelper, false);
          }

          break;
        case WeekDay.Wednesday:
          if (isWeekly)
          {
            MittwochWeekly.SetMarkingsTemporary(time, brush.Key, value.ToString(), scheduleMarkerHelper, true);
          }
          else
          {
            Mittwoch.SetMarkingsTemporary(time, brush.Key, value.ToString(), scheduleMarkerHelper, false);
          }

          break;
        case WeekDay.Thursday:
          if (isWeekly)
          {
            DonnerstagWeekly.SetMarkingsTemporary(time, brush.Key, value.ToString(), scheduleMarkerHelper, true);
          }
          else
          {
            Donnerstag.SetMarkingsTemporary(time, brush.Key, value.ToString(), scheduleMarkerHelper, false);
          }

          break;
        case WeekDay.Friday:
          if (isWeekly)
          {
            FreitagWeekly.SetMarkingsTemporary(time, brush.Key, value.ToString(), scheduleMarkerHelper, true);
          }
          else
          {
            Freitag.SetMarkingsTemporary(time, brush.Key, value.ToString(), scheduleMarkerHelper, false);
          }

          break;
        case WeekDay.Saturday:
          if (isWeekly)
          {
            SamstagWeekly.SetMarkingsTemporary(time, brush.Key, value.ToString(), scheduleMarkerHelper, true);
          }
          else
          {
            Samstag.SetMarkingsTemporary(time, brush.Key, value.ToString(), scheduleMarkerHelper, false);
          }

          break;
        case WeekDay.Sunday:
          if (isWeekly)
          {
            SonntagWeekly.SetMarkingsTemporary(time, brush.Key, value.ToString(), scheduleMarkerHelper, true);
          }
          else
          {
            Sonntag.SetMarkingsTemporary(time, brush.Key, value.ToString(), scheduleMarkerHelper, false);
          }

          break;
      }
    }

    /// <summary>
    /// Asks all fourteen views to draw, weekly before date-specific for each day. Call it after the
    /// SetTime calls for a load are done.
    /// </summary>
    public void Paint()
    {
      this.MontagWeekly.Paint();
      this.Montag.Paint();
      this.DienstagWeekly.Paint();
      this.Dienstag.Paint();
      this.MittwochWeekly.Paint();
      this.Mittwoch.Paint();
      this.DonnerstagWeekly.Paint();
      this.Donnerstag.Paint();
      this.FreitagWeekly.Paint();
      this.Freitag.Paint();
      this.SamstagWeekly.Paint();
      this.Samstag.Paint();
      this.SonntagWeekly.Paint();
      this.Sonntag.Paint();
    }

    /// <summary>
    /// Resets the whole grid for a new load. It rebuilds the palette, gives scheduleDefault the
    /// first free color, fills every view with that default and hides all validity indicators.
    /// </summary>
    public void ClearAllTimes(string scheduleDefault)
    {
      // Rebuilding first frees every color claimed by the previous load, so the default always
      // takes a slot ahead of any value SetTime adds later.
      this.InitializeColors();

      //// NULL is needed for default Brush, If no other color can be set to this TimeValue
      if (scheduleDefault == null)
      {
        scheduleDefault = "NULL";
      }

      // Same lookup as in SetTime: match by text, otherwise claim a free slot, otherwise use the
      // shared fallback brush.
      var scheduleDefaultBrush = this._usedBrushes.FirstOrDefault(p => p.Value.ToString() == scheduleDefault);
      if (scheduleDefaultBrush.Key == null)
      {
        scheduleDefaultBrush = this._usedBrushes.FirstOrDefault(p => p.Value.ToString() == "xxNULLxx");
        if (scheduleDefaultBrush.Key == null)
        {
          scheduleDefaultBrush = this._usedBrushes.FirstOrDefault(p => p.Value.ToString() == "xxDefaultxx");
        }
        else
        {
          this._usedBrushes[scheduleDefaultBrush.Key] = scheduleDefault;
        }
      }

      // Both rows are reset with the same brush and default text, so an empty day looks the same
      // in either row.
      this.Montag.ClearAllTimes(scheduleDefaultBrush.Key, scheduleDefault);
      this.Dienstag.ClearAllTimes(scheduleDefaultBrush.Key, scheduleDefault);
      this.Mittwoch.ClearAllTimes(scheduleDefaultBrush.Key, scheduleDefault);
      this.Donnerstag.ClearAllTimes(scheduleDefaultBrush.Key, scheduleDefault);
      this.Freitag.ClearAllTimes(scheduleDefaultBrush.Key, scheduleDefault);
      this.Samstag.ClearAllTimes(scheduleDefaultBrush.Key, scheduleDefault);
      this.Sonntag.ClearAllTimes(scheduleDefaultBrush.Key, scheduleDefault);

      this.MontagWeekly.ClearAllTimes(scheduleDefaultBrush.Key, scheduleDefault);
      this.DienstagWeekly.ClearAllTimes(scheduleDefaultBrush.Key, scheduleDefault);
      this.MittwochWeekly.ClearAllTimes(scheduleDefaultBrush.Key, scheduleDefault);
      this.DonnerstagWeekly.ClearAllTimes(scheduleDefaultBrush.Key, scheduleDefault);
      this.FreitagWeekly.ClearAllTimes(scheduleDefaultBrush.Key, scheduleDefault);
      this.SamstagWeekly.ClearAllTimes(scheduleDefaultBrush.Key, scheduleDefault);
      this.SonntagWeekly.ClearAllTimes(scheduleDefaultBrush.Key, scheduleDefault);

      // Validity indicators start hidden after a reset; SetWildcardInfo turns them back on one day
      // at a time.
      this.validMo.Visibility = Visibility.Collapsed;
      this.validDi.Visibility = Visibility.Collapsed;
      this.validMi.Visibility = Visibility.Collapsed;
      this.validDo.Visibility = Visibility.Collapsed;
      this.validFr.Visibility = Visibility.Collapsed;
      this.validSa.Visibility = Visibility.Collapsed;
      this.validSo.Visibility = Visibility.Collapsed;

      this.validMoW.Visibility = Visibility.Collapsed;
      this.validDiW.Visibility = Visibility.Collapsed;
      this.validMiW.Visibility = Visibility.Collapsed;
      this.validDoW.Visibility = Visibility.Collapsed;
      this.validFrW.Visibility = Visibility.Collapsed;
      this.validSaW.Visibility = Visibility.Collapsed;
      this.validSoW.Visibility = Visibility.Collapsed;
    }

    /// <summary>
    /// Moves back one week. The SelectedDate setter refreshes the bound week number and range text.
    /// </summary>
    private void BtnDownClick(object sender, RoutedEventArgs e)
    {
      SelectedDate = SelectedDate.AddDays(-7);
    }

    /// <summary>
    /// Moves forward one week, keeping the same weekday within the new week.
    /// </summary>
    private void BtnUpClick(object sender, RoutedEventArgs e)
    {
      SelectedDate = SelectedDate.AddDays(7);
    }

    #endregion

    #region INotifyPropertyChanged Members

    public event PropertyChangedEventHandler PropertyChanged;
    /// <summary>
    /// Raises PropertyChanged for one property name so bound XAML re-reads it.
    /// </summary>
    public void Notify(string propertyName)
    {
      // Copying the delegate first means a handler that unsubscribes between the check and the
      // call cannot cause a null invocation.
      PropertyChangedEventHandler handler = PropertyChanged;
      if (handler != null)
      {
        handler(this, new PropertyChangedEventArgs(propertyName));
      }
    }

    /// <summary>
    /// Only applies a new date when the sender is a DateTime value; any other sender leaves
    /// SelectedDate as it is.
    /// </summary>
    private void DatePicker_SelcedDateChanged(object sender, RoutedEventArgs e)
    {
      if (sender is System.DateTime)
      {
        SelectedDate = (System.DateTime)sender;
      }
    }

    #endregion
  }
}
