/*
 * Edits one time-value entry of a BACnet schedule, either in a daily schedule for a chosen weekday
 * or in an exception schedule, depending on which constructor is used. The constructors copy the
 * entry's data type, value buffer and time into editable properties while Init is set, so this
 * loading does not mark HasChanged. Later setters flag HasChanged. Save checks Value against
 * SelectedDataType with regular expressions, then writes the time and the converted value back
 * into the same entry. GetValidInsertForTextInput and Watermark supply per-type input filters and
 * sample text.
 */
using System;
using System.Collections.Generic;
using System.Text;
using SyveTor.Model.BACnet;
using SolreZo.BACnet.BACnetObjectLibrary;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

using SolreZo.BACnet.BACnetBaseLibrary;
using SyveTor.StringTables;

namespace SyveTor.Factory.Controller.BACnet
{
    public class DetailViewControllerBACnetEditSchedulerTimeValue : DetailViewControllerBACnet
    {
      /// <summary>
      /// Holds raw user input, which is text for most types; the Date branch of
      /// WriteValueToTimeValueEntry casts it to DateTime instead.
      /// </summary>
      private object _value;
      /// <summary>
      /// Written directly during loading so that the SelectedDataType setter, which clears Value,
      /// is bypassed.
      /// </summary>
      private eBACnetDataType _selectedDataType;
      /// <summary>
      /// Save writes into this entry's Time and Value members.
      /// </summary>
      public BACnetTimeValueObject BACnetTimeValueObjectInstance;
      //Es darf nur am Anfang des Initialwertsetzens auf init gesetzt werden !!!
      private bool Init { get; set; }

        /// <summary>
        /// Daily-schedule editor. Init is raised before any setter runs and is lowered at the end
        /// of InitTimeValueEntryValues, so the weekday and the loaded values do not count as edits.
        /// </summary>
        public DetailViewControllerBACnetEditSchedulerTimeValue( BACnetTimeValueObject timeValueObject, int selectedDay )
        {
            Init = true;
            this.BACnetTimeValueObjectInstance = timeValueObject;
            this.Result = false;
            this.IsDailySchedule = true;
            
            // Keys 1 to 7 pair with the weekday resource strings in Montag-to-Sonntag order.
            this.Weekdays = new Dictionary<int, string>()
            {{1, Resources.CalendarEntryDisplay_GetWeekdayName_Montag},
             {2, Resources.CalendarEntryDisplay_GetWeekdayName_Dienstag},
             {3, Resources.CalendarEntryDisplay_GetWeekdayName_Mittwoch},
             {4, Resources.CalendarEntryDisplay_GetWeekdayName_Donnerstag},
             {5, Resources.CalendarEntryDisplay_GetWeekdayName_Freitag},
             {6, Resources.CalendarEntryDisplay_GetWeekdayName_Samstag},
             {7, Resources.CalendarEntryDisplay_GetWeekdayName_Sonntag}};
            

            // Thirteen selectable types; the list is identical in the exception-schedule
            // constructor.
            DataTypes = new List<eBACnetDataType>()
            {
              eBACnetDataType.Null

              , eBACnetDataType.Boolean
              , eBACnetDataType.Unsigned
              , eBACnetDataType.Signed
              , eBACnetDataType.Real
              , eBACnetDataType.Double
              , eBACnetDataType.CharString
              , eBACnetDataType.OctetString
              , eBACnetDataType.BitString
              , eBACnetDataType.Enumerated
              , eBACnetDataType.Date
              , eBACnetDataType.Time
              , eBACnetDataType.ObjectIdentifier
            };

            NotifyPropertyChanged("Weekdays");
            // The SelectedDay setter raises no notification, hence the explicit call after it.
            this.SelectedDay = selectedDay;
            NotifyPropertyChanged("SelectedDay");
            InitTimeValueEntryValues();
        }

        /// <summary>
        /// Does nothing when the entry or its value is missing, which leaves type, value and time
        /// at their defaults; Init is cleared in either case.
        /// </summary>
        private void InitTimeValueEntryValues()
        {
          if (this.BACnetTimeValueObjectInstance != null && this.BACnetTimeValueObjectInstance.Value != null)
          {
            //Wert bzw. Datentyp setzen 
            this._selectedDataType = this.BACnetTimeValueObjectInstance.Value.Tag.EnumValue;
            // Assigned through the property, but HasChanged ignores the assignment because Init is
            // still set.
            this.Value = this.BACnetTimeValueObjectInstance.Value.Buffer;

            //Time setzen
            this.Hour = BACnetTime.IsTimeValueUnspecified(this.BACnetTimeValueObjectInstance.Time.Hour) ? 255 : this.BACnetTimeValueObjectInstance.Time.Hour;
            // Each time component that BACnetTime.IsTimeValueUnspecified flags is stored as 255,
            // the BACnet wildcard, so TipVisibility and the written time treat it the same way.
            this.Minute = BACnetTime.IsTimeValueUnspecified(this.BACnetTimeValueObjectInstance.Time.Minute) ? 255 : this.BACnetTimeValueObjectInstance.Time.Minute;
            this.Second = BACnetTime.IsTimeValueUnspecified(this.BACnetTimeValueObjectInstance.Time.Second) ? 255 : this.BACnetTimeValueObjectInstance.Time.Second;

          }

          Init = false;
        }

        /// <summary>
        /// Visible when any of hour, minute or second is unspecified; each of those setters raises
        /// TipVisibility so the hint follows edits.
        /// </summary>
        public Visibility TipVisibility
        {
          get
          {
            Visibility vis = Visibility.Hidden;

            if ( BACnetTime.IsTimeValueUnspecified( this.Hour ) ||
                 BACnetTime.IsTimeValueUnspecified( this.Minute ) ||
                 BACnetTime.IsTimeValueUnspecified( this.Second ) )
            {
              vis = Visibility.Visible;
            }

            return vis;
          }
        }

        /// <summary>
        /// Exception-schedule editor; it leaves Weekdays unset and SelectedDay at 0.
        /// </summary>
        public DetailViewControllerBACnetEditSchedulerTimeValue( BACnetTimeValueObject timeValueObject )
        {
            Init = true;
            this.BACnetTimeValueObjectInstance = timeValueObject;
            this.IsDailySchedule = false;
            this.Result = false;

            DataTypes = new List<eBACnetDataType>()
            {
              eBACnetDataType.Null
              
              , eBACnetDataType.Boolean
              , eBACnetDataType.Unsigned
              , eBACnetDataType.Signed
              , eBACnetDataType.Real
              , eBACnetDataType.Double
              , eBACnetDataType.CharString
              , eBACnetDataType.OctetString
              , eBACnetDataType.BitString
              , eBACnetDataType.Enumerated
              , eBACnetDataType.Date
              , eBACnetDataType.Time
              , eBACnetDataType.ObjectIdentifier
            };

            InitTimeValueEntryValues();
            Init = false;
        }

        public bool IsDailySchedule { get; set; }

        /// <summary>
        /// Always the inverse of IsDailySchedule.
        /// </summary>
        public bool IsExceptionSchedule
        {
          get
          {
            return !this.IsDailySchedule;
          }
        }

        /// <summary>
        /// Den in der ComboBox ausgewählten Datentyp laden
        /// </summary>
        public eBACnetDataType SelectedDataType
        {
            // Starts from the entry's tag; a changed type reaches the entry only with the value
            // that Save converts.
            get
            {
                return this._selectedDataType;
            }
            set
            {
              // Clears the typed text because it may not fit the new type.
              this._selectedDataType = value;
              this.Value = null;
              // Marks a change even when Value was already null, so a type switch on its own is
              // saved.
              this.HasChanged = true;
              NotifyPropertyChanged("SelectedDataType");
              NotifyPropertyChanged("IsDataTypeNotNull");
            }
        }

        /// <summary>
        /// False only for Null, the one type that takes no value; the SelectedDataType setter
        /// raises its change.
        /// </summary>
        public bool IsDataTypeNotNull
        {
          get
          {
            if ( SelectedDataType == eBACnetDataType.Null )
              return false;
            else
              return true;
          }
        }

        /// <summary>
        /// Gibt die DataTypes in einer Liste zurück. Mit diesem Befehl werden die Daten in der Comboboxliste gefüllt.
        /// </summary>
        public List<eBACnetDataType> DataTypes { get; set; }

        /// <summary>
        /// Every assignment marks HasChanged once loading has finished, even when the same value is
        /// set again.
        /// </summary>
        public object Value
        {
          get
          {
            return this._value;
          }
          set
          {
            this._value = value;
            this.HasChanged = true;

            NotifyPropertyChanged("Value");
          }
        }

        /// <summary>
        /// Returns true when nothing changed, in which case nothing is written, or when validation
        /// passes. It returns false only when ValidateValue rejects the input, and the entry is
        /// then left untouched. The time is written before the value. A value that passes
        /// validation but fails conversion keeps its old buffer, while the new time is still stored
        /// and true is returned.
        /// </summary>
        public bool Save()
        {
          bool result = true;
          //Wenn Daten geändert wurden, speichern
          if ( HasChanged )
          {
            if ( ValidateValue() )
            {
              WriteTimeValueToTimeValueEntry();
              WriteValueToTimeValueEntry();
            }
            else
            {
              result = false;
            }
          }
          return result;
        }

        /// <summary>
        /// Überprüft ob der eingegebene Wert mit den Datentypen übereinstimmt
        /// </summary>
        private bool ValidateValue()
        {
          // Only Unsigned, Signed, OctetString, Real, Double and Time are pattern-checked; every
          // other type accepts any non-null value, and a null value passes only for Null.
          bool result = true;
          if ( Value == null )
          {
            if ( SelectedDataType == eBACnetDataType.Null )
            {
              return true;
            }
            else
            {
              return false;
            }
          }
          //Unsigned Int
          else if ( SelectedDataType == eBACnetDataType.Unsigned )
          {
            // Digits only: "42" passes, while "-1" fails.
            Regex regex = new Regex( @"^[0-9]+$" );
            if ( !regex.IsMatch( Value.ToString() ) )
            {
              result = false;
            }
          }
          //Signed Int / Int
          else if ( SelectedDataType == eBACnetDataType.Signed )
          {
            // An optional sign followed by digits: "+7" and "-12" pass, while "1.5" fails.
            Regex regex = new Regex( @"^(\+|-)?\d+$" );
            if ( !regex.IsMatch( Value.ToString() ) )
            {
              result = false;
            }
          }
          //OctetString
          else if ( SelectedDataType == eBACnetDataType.OctetString )
          {
            // Hex digits of any length, so "ABC", with an odd number of digits, passes.
            Regex regex = new Regex( @"^[A-Fa-f0-9]+$" );
            if ( !regex.IsMatch( Value.ToString() ) )
            {
              result = false;
            }
          }
          //Float / Double
          else if ( SelectedDataType == eBACnetDataType.Real
            || SelectedDataType == eBACnetDataType.Double )
          {
            // Point or comma as the separator, with at least one digit after it: "-12,5" and ".5"
            // pass, while "12." fails.
            Regex regex = new Regex( @"^[-+]?[0-9]*(\.|,)?[0-9]+$" );
            if ( !regex.IsMatch( Value.ToString() ) )
            {
              result = false;
            }
          }
          //Time
          else if ( SelectedDataType == eBACnetDataType.Time )
          {
            // Three forms are tried from most to least precise. Hours run 0 to 23 with an optional
            // leading zero, so "7:30" passes and "24:00" fails. A fraction must have exactly two
            // digits.
            Regex regex = null;

            //07:30:22.23
            regex = new Regex( @"^([01]?[0-9]|2[0-3]):[0-5][0-9]:[0-5][0-9]\.[0-9][0-9]$" );
            if (!regex.IsMatch(Value.ToString()))
            {
              //07:30:22
              regex = new Regex(@"^([01]?[0-9]|2[0-3]):[0-5][0-9]:[0-5][0-9]$");
              if (!regex.IsMatch(Value.ToString()))
              {
                //07:30
                regex = new Regex(@"^([01]?[0-9]|2[0-3]):[0-5][0-9]$");
                if (!regex.IsMatch(Value.ToString()))
                {
                  result = false;
                }
              }
            }
          }

          return result;
        }

        /// <summary>
        /// Schreibt den eingegebenen Wert in den dazugehörigen Projektentry
        /// </summary>
        private void WriteValueToTimeValueEntry()
        {
          // Buffer and element list are saved first so that a failed conversion can restore both.
          var tmpBackupBuffer = BACnetTimeValueObjectInstance.Value.Buffer;
          var tmpBackupElements = BACnetTimeValueObjectInstance.Value.Elemnts;
          bool valueSetted = false;

          if ( Value != null )
          {
            // en-US makes the point the decimal separator and makes the weekday name in the date
            // format English.
            System.Globalization.CultureInfo Info = new System.Globalization.CultureInfo( "en-US" );
            //Boolean
            if ( SelectedDataType == eBACnetDataType.Boolean )
            {
              bool out_value;
              if ( bool.TryParse( Value.ToString(), out out_value ) )
              {
                BACnetTimeValueObjectInstance.Value.Buffer = out_value;
                valueSetted = true;
              }
            }
            //Unsigned Int
            else if ( SelectedDataType == eBACnetDataType.Unsigned
              || SelectedDataType == eBACnetDataType.Enumerated )
            {
              uint out_value;
              // uint is tried first, and larger values fall back to ulong, so "5000000000" (above
              // 4294967295) is stored as a ulong. The buffer's runtime type therefore depends on
              // the magnitude, and GetRawBuffer matches on that type.
              if ( uint.TryParse( Value.ToString(), out out_value ) )
              {
                BACnetTimeValueObjectInstance.Value.Buffer = out_value;
                valueSetted = true;
              }
              else
              {
                ulong out_value1;
                if ( ulong.TryParse( Value.ToString(), out out_value1 ) )
                {
                  BACnetTimeValueObjectInstance.Value.Buffer = out_value1;
                  valueSetted = true;
                }
                else
                {
                  ushort out_value2;
                  if ( ushort.TryParse( Value.ToString(), out out_value2 ) )
                  {
                    BACnetTimeValueObjectInstance.Value.Buffer = out_value2;
                    valueSetted = true;
                  }
                }
              }
            }
            //Signed Int / Int
            else if ( SelectedDataType == eBACnetDataType.Signed )
            {
              int out_value;
              // int is tried first, then Int64: "3000000000" overflows int and is stored as a
              // long.
              if ( int.TryParse( Value.ToString(), out out_value ) )
              {
                BACnetTimeValueObjectInstance.Value.Buffer = out_value;
                valueSetted = true;
              }
              else
              {
                Int64 out_value1;
                if ( Int64.TryParse( Value.ToString(), out out_value1 ) )
                {
                  BACnetTimeValueObjectInstance.Value.Buffer = out_value1;
                  valueSetted = true;
                }
                else
                {
                  Int16 out_value2;
                  if ( Int16.TryParse( Value.ToString(), out out_value2 ) )
                  {
                    BACnetTimeValueObjectInstance.Value.Buffer = out_value2;
                    valueSetted = true;
                  }
                }
              }
            }
            //Float
            else if ( SelectedDataType == eBACnetDataType.Real )
            {
              string valueString = Value.ToString();
              // Commas become points before the en-US parse, so "12,45" yields 12.45f.
              valueString = valueString.Replace( ',', '.' );

              float out_value;
              if ( float.TryParse( valueString, System.Globalization.NumberStyles.Number, Info, out out_value ) )
              {
                BACnetTimeValueObjectInstance.Value.Buffer = out_value;
                valueSetted = true;
              }
            }
            //Double
            else if ( SelectedDataType == eBACnetDataType.Double )
            {
              string valueString = Value.ToString();
              valueString = valueString.Replace( ',', '.' );

              double out_value;
              if ( double.TryParse( valueString, System.Globalization.NumberStyles.Number, Info, out out_value ) )
              {
                BACnetTimeValueObjectInstance.Value.Buffer = out_value;
                valueSetted = true;
              }
            }
            //Characterstring, Objektidentifier
            else if ( SelectedDataType == eBACnetDataType.CharString
              || SelectedDataType == eBACnetDataType.ObjectIdentifier )
            {
              // Stored as the raw text without any parsing.
              BACnetTimeValueObjectInstance.Value.Buffer = Value.ToString();
              valueSetted = true;
            }
            //Time
            else if ( SelectedDataType == eBACnetDataType.Time )
            {
              // Parsed with the current culture and stored as text in HH:mm:ss.ff form, so "7:30"
              // becomes "07:30:00.00"; DateTime.Parse throws on text it cannot read.
              DateTime timeValue = DateTime.Parse( Value.ToString() );
              BACnetTimeValueObjectInstance.Value.Buffer = timeValue.ToString( "HH:mm:ss.ff", Info );
              valueSetted = true;
            }
            //OctetString, BitString
            else if ( SelectedDataType == eBACnetDataType.OctetString
              || SelectedDataType == eBACnetDataType.BitString )
            {
              // Upper-cased text, so "t,f" is stored as "T,F" and hex letters become capitals.
              BACnetTimeValueObjectInstance.Value.Buffer = Value.ToString().ToUpper();
              valueSetted = true;
            }
            //Date
            else if ( SelectedDataType == eBACnetDataType.Date )
            {
              // Requires Value to be a DateTime; it is stored as en-US text made of the weekday
              // name, a comma, then day-month-year.
              DateTime date = (DateTime)Value;
              BACnetTimeValueObjectInstance.Value.Buffer = date.ToString( "dddd,dd-MM-yyyy", Info );
              valueSetted = true;
            }
          }
          else if ( SelectedDataType == eBACnetDataType.Null )
          {
            // A null Value is written only for the Null type; any other type with a null Value
            // leaves valueSetted false.
            BACnetTimeValueObjectInstance.Value.Buffer = null;
            valueSetted = true;
          }

          //Wenn die Daten nicht richtig konvertiert / zugeordnet wurden, wird das BackUp Array in den Tag eingetragen.
          if ( !valueSetted )
          {
            // Restores the backup when no branch stored a value, for example text that does not
            // parse as a bool.
            BACnetTimeValueObjectInstance.Value.Elemnts = tmpBackupElements;
            BACnetTimeValueObjectInstance.Value.Buffer = tmpBackupBuffer;
          }
          else
          {
            // The tag changes only together with a successfully written buffer, which keeps the
            // type and the buffer consistent.
            BACnetTimeValueObjectInstance.Value.Tag = SelectedDataType;
          }
        }

        /// <summary>
        /// Schreibt die eingegebene Zeit in den dazugehörigen Projektentry
        /// </summary>
        private void WriteTimeValueToTimeValueEntry()
        {
          // Unspecified components go back into the entry as 255.
          this.BACnetTimeValueObjectInstance.Time.Hour = this.Hour;
          this.BACnetTimeValueObjectInstance.Time.Minute = this.Minute;
          this.BACnetTimeValueObjectInstance.Time.Second = this.Second;
        }

        /// <summary>
        /// Gibt eine Validierung für TextBoxen zurück. Z.B. wird so sichergestellt, 
        /// dass an einem Integer Wert nur Zahlen eingeben werden können.
        /// </summary>
        public Regex GetValidInsertForTextInput()
        {
          // Each pattern matches a single character and has no anchors, so it tests one typed
          // character at a time; types without a case (Null, Boolean, CharString, Date) get null.
          Regex regex = null;
          switch ( SelectedDataType )
          {
            case eBACnetDataType.Unsigned:
            case eBACnetDataType.Enumerated:
              regex = new Regex( @"[0-9]" );
              break;
            case eBACnetDataType.Signed:
              regex = new Regex( @"[+\-0-9]" );
              break;
            case eBACnetDataType.Time:
              regex = new Regex( @"[\.:0-9]" );
              break;
            case eBACnetDataType.Real:
            case eBACnetDataType.Double:
              regex = new Regex( @"[\-+\.,0-9]" );
              break;
            case eBACnetDataType.BitString:
              regex = new Regex( @"[tTfF,]" );
              break;
            case eBACnetDataType.OctetString:
              regex = new Regex( @"[A-Fa-f0-9]" );
              break;
            case eBACnetDataType.ObjectIdentifier:
              regex = new Regex( @"[A-Za-z0-9,\-]" );
              break;
          }

          return regex;
        }

        /// <summary>
        /// Gibt eine Beispieleingabe für TextBoxen zurück.
        /// </summary>
        public string Watermark()
        {
          // Types without a case (Null, Boolean, Date) get an empty string.
          string value = string.Empty;
          switch ( SelectedDataType )
          {
            case eBACnetDataType.Signed:
              value = "-1234";
              break;
            case eBACnetDataType.Unsigned:
              value = "1234";
              break;
            case eBACnetDataType.Enumerated:
              value = "9";
              break;
            case eBACnetDataType.BitString:
              value = "T,F,T,F,F";
              break;
            case eBACnetDataType.CharString:
              value = "myString";
              break;
            case eBACnetDataType.OctetString:
              value = "0123ABC89";
              break;
            case eBACnetDataType.ObjectIdentifier:
              value = "analog-input,12";
              break;
            case eBACnetDataType.Time:
              value = "8:45 / 08:45:34 / 08:45:23.02";
              break;
            case eBACnetDataType.Real:
            case eBACnetDataType.Double:
              value = "12.45";
              break;
          }
          return value;
        }

        //Aus dem vorhandenen Value die Bytes holen
        private byte[] GetRawBuffer()
        {
          // Converts the stored buffer to bytes with BitConverter in the machine's byte order,
          // choosing the branch by both tag and runtime type. Any other combination yields null,
          // including a CharString or BitString buffer held as the string that
          // WriteValueToTimeValueEntry stores.
          byte[] value = null;
          if ( this.BACnetTimeValueObjectInstance.Value.Tag == eBACnetDataType.Boolean
              && this.BACnetTimeValueObjectInstance.Value.Buffer is bool )
          {
            value = BitConverter.GetBytes( (bool)this.BACnetTimeValueObjectInstance.Value.Buffer );
          }
          else if ( this.BACnetTimeValueObjectInstance.Value.Tag == eBACnetDataType.Unsigned
                   && this.BACnetTimeValueObjectInstance.Value.Buffer is uint )
          {
            value = BitConverter.GetBytes( (uint)this.BACnetTimeValueObjectInstance.Value.Buffer );
          }
          else if ( this.BACnetTimeValueObjectInstance.Value.Tag == eBACnetDataType.Unsigned
                   && this.BACnetTimeValueObjectInstance.Value.Buffer is ulong )
          {
            value = BitConverter.GetBytes( (ulong)this.BACnetTimeValueObjectInstance.Value.Buffer );
          }
          else if ( this.BACnetTimeValueObjectInstance.Value.Tag == eBACnetDataType.Unsigned
                   && this.BACnetTimeValueObjectInstance.Value.Buffer is ushort )
          {
            value = BitConverter.GetBytes( (ushort)this.BACnetTimeValueObjectInstance.Value.Buffer );
          }
          else if ( this.BACnetTimeValueObjectInstance.Value.Tag == eBACnetDataType.Signed
                   && this.BACnetTimeValueObjectInstance.Value.Buffer is int )
          {
            value = BitConverter.GetBytes( (int)this.BACnetTimeValueObjectInstance.Value.Buffer );
          }
          else if ( this.BACnetTimeValueObjectInstance.Value.Tag == eBACnetDataType.Signed
                   && this.BACnetTimeValueObjectInstance.Value.Buffer is Int64 )
          {
            value = BitConverter.GetBytes( (Int64)this.BACnetTimeValueObjectInstance.Value.Buffer );
          }
          else if ( this.BACnetTimeValueObjectInstance.Value.Tag == eBACnetDataType.Signed
                   && this.BACnetTimeValueObjectInstance.Value.Buffer is Int16 )
          {
            value = BitConverter.GetBytes( (Int16)this.BACnetTimeValueObjectInstance.Value.Buffer );
          }
          else if ( this.BACnetTimeValueObjectInstance.Value.Tag == eBACnetDataType.Real
                   && this.BACnetTimeValueObjectInstance.Value.Buffer is float )
          {
            value = BitConverter.GetBytes( (float)this.BACnetTimeValueObjectInstance.Value.Buffer );
          }
          else if ( this.BACnetTimeValueObjectInstance.Value.Tag == eBACnetDataType.Double
                   && this.BACnetTimeValueObjectInstance.Value.Buffer is double )
          {

            value = BitConverter.GetBytes( (double)this.BACnetTimeValueObjectInstance.Value.Buffer );
          }
          else if ( this.BACnetTimeValueObjectInstance.Value.Tag == eBACnetDataType.CharString
                   && this.BACnetTimeValueObjectInstance.Value.Buffer is char )
          {
            value = BitConverter.GetBytes( (char)this.BACnetTimeValueObjectInstance.Value.Buffer );
          }
          else if ( this.BACnetTimeValueObjectInstance.Value.Tag == eBACnetDataType.BitString
                   && this.BACnetTimeValueObjectInstance.Value.Buffer is char )
          {
            value = BitConverter.GetBytes( (char)this.BACnetTimeValueObjectInstance.Value.Buffer );
          }
          else if ( this.BACnetTimeValueObjectInstance.Value.Tag == eBACnetDataType.Enumerated
                   && this.BACnetTimeValueObjectInstance.Value.Buffer is uint )
          {
            value = BitConverter.GetBytes( (uint)this.BACnetTimeValueObjectInstance.Value.Buffer );
          }

          return value;
        }


        #region Properties

        /// <summary>
        /// Set to false by both constructors; this class assigns it nowhere else.
        /// </summary>
        public bool Result { get; set; }
        /// <summary>
        /// Marks a change but raises no notification; the daily constructor raises that
        /// notification itself.
        /// </summary>
        public int SelectedDay
        {
          get
          {
            return this._selectedDay;
          }
          set
          {
            this._selectedDay = value;
            this.HasChanged = true;
          }
        }

        /// <summary>
        /// Holds an hour or 255 for unspecified after loading; the value is not range-checked here.
        /// </summary>
        public int Hour
        {
          get
          {
            return this._hour;
          }
          set
          {
            this._hour = value;
            this.HasChanged = true;
            NotifyPropertyChanged( "TipVisibility" );
          }
        }

        public int Minute
        {
          get
          {
            return this._minute;
          }
          set
          {
            this._minute = value;
            this.HasChanged = true;
            NotifyPropertyChanged( "TipVisibility" );
          }
        }

        public int Second
        {
          get
          {
            return this._second;
          }
          set
          {
            this._second = value;
            this.HasChanged = true;
            NotifyPropertyChanged( "TipVisibility" );
          }
        }

        public Dictionary<int, string> Weekdays { get; set; }

        
        private int _selectedDay;

        private int _hour;
        private int _minute;
        private int _second;

        /// <summary>
        /// Assignments are ignored while Init is set, so loading never counts as an edit. This
        /// class never assigns false after loading, so the flag stays true after the first edit.
        /// </summary>
        public bool HasChanged 
        {
          get
          {
            return this._hasChanged;
          }
          set
          {
            if ( !Init )
            {
              this._hasChanged = value;
            }
          }
        }
        private bool _hasChanged;

        #endregion
    }
}
