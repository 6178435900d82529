/*
 * Expands BACnet calendar entries into the concrete dates of one calendar year. Each of the three
 * public list builders walks every day from 1 January to 31 December and keeps the days the entry
 * matches. When an effective period is given and passes CheckForValidEffectivePeriod, the result
 * is then filtered through CheckDayForDateRange. A field value outside its field's range counts as
 * a wildcard, while day values 32 to 34 and month values 13 and 14 are kept as special patterns.
 * CheckDayForDateRange tests a range by comparing year, month, day and weekday field by field
 * through the private start and end helpers.
 */
using System;
using System.Collections.Generic;
using SolreZo.BACnet.BACnetBaseLibrary;
using SolreZo.BACnet.BACnetObjectLibrary;

namespace SyveTor.Tools
{
    /// <summary>
    /// Stateless; all members are static and share only the wildcard helpers at the end.
    /// </summary>
    public class DateLists
    {
        #region Dayisttegenerator

        /// <summary>
        /// Assemble a list in which all the dates are listed on which the calendar entry is True
        /// </summary>
        /// <param name="year">Year for which the list needs to be filled in.</param>
        /// <param name="bacNetDate">The startdate for this Date List</param>
        /// <param name="effectivePeriod">The EffectivePeriod property</param>
        /// <returns>A list of all dates for a year on which the Date List is true</returns>
        public static List<DateTime> DayListForDate(int year, BACnetDate bacNetDate, BACnetDateRange effectivePeriod)
        {
            var returnList = new List<DateTime>();
            // Day span of the year, 364 or 365 in a leap year; the loop runs to it inclusive, so
            // each day of the year is visited once.
            var sd = (new DateTime(year, 12, 31) - new DateTime(year, 1, 1)).Days;
            var datumToCheck = new DateTime(year, 1, 1);

            for (var i = 0; i <= sd; i++)
            {
                // A plain match needs all four fields equal or wildcard. Day values 32 to 34 and
                // months 13 and 14 never equal a real day or month, so they fail here and reach
                // the pattern branches below.
                if (CheckYear(datumToCheck, bacNetDate) && CheckMonth(bacNetDate, datumToCheck) && CheckDay(bacNetDate, datumToCheck) && CheckDayOfWeek(bacNetDate, datumToCheck))
                {
                    returnList.Add(datumToCheck);
                }
                else
                {
                    // Day patterns are tried first, so with day 32 to 34 a month of 13 or 14 is
                    // handled by CheckMonthEvenOrOdd inside the same test rather than by the month
                    // branches further down.
                    if (bacNetDate.DayOfMonth == 32)
                    {
                        // Finds the month's last day by moving one month on and then back by that
                        // date's day. For 15 January 2023, 15 February minus 15 days is 31
                        // January; for 31 January, AddMonths clamps to 28 February and minus 28
                        // days is again 31 January.
                        var lastDayOfTheMonth = datumToCheck.AddMonths(1);
                        lastDayOfTheMonth = lastDayOfTheMonth.AddDays(lastDayOfTheMonth.Day*-1);
                        if (lastDayOfTheMonth.Day == datumToCheck.Day)
                        {
                            //last day of the month
                            if (CheckYear(datumToCheck, bacNetDate) && (CheckMonth(bacNetDate, datumToCheck) || CheckMonthEvenOrOdd(datumToCheck, bacNetDate)) &&
                                CheckDayOfWeek(bacNetDate, datumToCheck))
                                returnList.Add(datumToCheck);
                        }
                    }
                    else
                    {
                        if (bacNetDate.DayOfMonth == 33)
                        {
                            //odd day of the month
                            if (datumToCheck.Day % 2 != 0)
                            {
                                if (CheckYear(datumToCheck, bacNetDate) && (CheckMonth(bacNetDate, datumToCheck) || CheckMonthEvenOrOdd(datumToCheck, bacNetDate)) &&
                                    CheckDayOfWeek(bacNetDate, datumToCheck))
                                    returnList.Add(datumToCheck);
                            }
                        }
                        else
                        {
                            if (bacNetDate.DayOfMonth == 34)
                            {
                                //even day of the month
                                if (datumToCheck.Day % 2 == 0)
                                {
                                    if (CheckYear(datumToCheck, bacNetDate) && (CheckMonth(bacNetDate, datumToCheck) || CheckMonthEvenOrOdd(datumToCheck, bacNetDate)) &&
                                        CheckDayOfWeek(bacNetDate, datumToCheck))
                                        returnList.Add(datumToCheck);
                                }
                            }
                            else
                            {
                                // Reached only with an ordinary or wildcard day; month 13 keeps
                                // odd months and 14 even months, and the day, year and weekday
                                // must still match.
                                if (bacNetDate.Month == 13)
                                {
                                    //odd month
                                    if (datumToCheck.Month % 2 != 0)
                                    {
                                        if (CheckYear(datumToCheck, bacNetDate) && CheckDay(bacNetDate, datumToCheck) && CheckDayOfWeek(bacNetDate, datumToCheck))
                                            returnList.Add(datumToCheck);
                                    }
                                }
                                else
                                {
                                    if (bacNetDate.Month == 14)
                                    {
                                        //even month
                                        if (datumToCheck.Month%2 == 0)
                                        {
                                            if (CheckYear(datumToCheck, bacNetDate) && CheckDay(bacNetDate, datumToCheck) && CheckDayOfWeek(bacNetDate, datumToCheck))
                                                returnList.Add(datumToCheck);
                                        }
                                    }
                                }                                
                            }
                        }
                    }
                }
                datumToCheck = datumToCheck.AddDays(1);
            }
            
            // A null period, or one that fails CheckForValidEffectivePeriod, leaves the list
            // unfiltered; a valid one keeps only the dates CheckDayForDateRange accepts.
            if (effectivePeriod != null)
            {
                if (CheckForValidEffectivePeriod(effectivePeriod))
                {
                    var returnList2 = new List<DateTime>();
                    foreach (var dateTime in returnList)
                    {
                        CheckDayForDateRange(effectivePeriod, returnList2, dateTime);
                    }
                    return returnList2;
                }
            }
            return returnList;
        }

        private static bool CheckDay(BACnetDate bacNetDate, DateTime datumToCheck)
        {
            // Day 32 to 34 is neither equal to a real day nor a wildcard, so it returns false
            // here.
            if (bacNetDate.DayOfMonth == datumToCheck.Day || IsDayStarlet(bacNetDate.DayOfMonth))
                return true;
            return false;
        }

        private static bool CheckDayOfWeek(BACnetDate bacNetDate, DateTime datumToCheck)
        {
            // Protocol weekdays 1 to 6 equal .NET Monday to Saturday; protocol 7 matches Sunday
            // through the +7 test, since .NET Sunday is 0. Any value outside 1 to 7 is a wildcard.
            if ((bacNetDate.DayOfWeek == (int)datumToCheck.DayOfWeek) || (IsDayOfWeekStarlet(bacNetDate.DayOfWeek) || (bacNetDate.DayOfWeek == (int)datumToCheck.DayOfWeek + 7)))
                return true;
            return false;
        }

        private static bool CheckMonth(BACnetDate bacNetDate, DateTime datumToCheck)
        {
            if (bacNetDate.Month == datumToCheck.Month || IsMonthStarlet(bacNetDate.Month))
                return true;
            return false;
        }

        /// <summary>
        /// True only for month 13 on an odd month or 14 on an even month, e.g. 13 with March; any
        /// other month value gives false, so callers pair it with CheckMonth.
        /// </summary>
        private static bool CheckMonthEvenOrOdd(DateTime datumToCheck, BACnetDate bacNetDate)
        {
            bool returnBool = false;
            if (bacNetDate.Month == 13)
            {
                returnBool = (datumToCheck.Month%2 != 0);
            }
            else if (bacNetDate.Month == 14)
            {
                returnBool = (datumToCheck.Month%2 == 0);
            }
            return returnBool;
        }

        /// <summary>
        /// Matches an equal year or any year value outside 1900 to 3000.
        /// </summary>
        private static bool CheckYear(DateTime datumToCheck, BACnetDate bacNetDate)
        {
            var trueFalse = false;
            if (bacNetDate.Year == datumToCheck.Year || IsYearStarlet(bacNetDate.Year))
                trueFalse = true;
            return trueFalse;
        }

        /// <summary>
        /// Assemble a list in which all the dates are listed according to the given daterange (inclusive)
        /// </summary>
        /// <param name="year">Year for which the list needs to be filled in.</param>
        /// <param name="bacNetRange">The range for this Date Range Value</param>
        /// <param name="effectivePeriod">The EffectivePeriod property</param>
        /// <returns>A list of all dates for a year according to the given daterange (inclusive)</returns>
        public static List<DateTime> DayListForRange(int year, BACnetDateRange bacNetRange, BACnetDateRange effectivePeriod)
        {
            var returnList = new List<DateTime>();
            var sd = (new DateTime(year, 12, 31) - new DateTime(year, 1, 1)).Days;
            var datumToCheck = new DateTime(year, 1, 1);

            for (var i = 0; i <= sd; i++)
            {
                // Each day is passed to the same range test used for effective periods, which
                // appends it only when it falls inside the range.
                CheckDayForDateRange(bacNetRange, returnList, datumToCheck);

                datumToCheck = datumToCheck.AddDays(1);
            }

            // Same effective-period filtering as in DayListForDate.
            if (effectivePeriod != null)
            {
                if (CheckForValidEffectivePeriod(effectivePeriod))
                {
                    var returnList2 = new List<DateTime>();
                    foreach (var dateTime in returnList)
                    {
                        CheckDayForDateRange(effectivePeriod, returnList2, dateTime);
                    }
                    return returnList2;
                }
            }
            return returnList;
        }

        /// <summary>
        /// Each end of the period is accepted only when its four fields are all wildcards or none
        /// are. For example, a start of 1 January 2024 with a wildcard weekday is neither, so the
        /// method returns false and callers skip the filter.
        /// </summary>
        public static bool CheckForValidEffectivePeriod(BACnetDateRange effectivePeriod)
        {
            //check startdate
            bool startDateOk = false;
            bool endDateOk = false;
            if (IsDayStarlet(effectivePeriod.Start.DayOfMonth) && IsMonthStarlet(effectivePeriod.Start.Month)
                && IsYearStarlet(effectivePeriod.Start.Year) && IsDayOfWeekStarlet(effectivePeriod.Start.DayOfWeek))
            {
                startDateOk = true;
            }
            else if (!IsDayStarlet(effectivePeriod.Start.DayOfMonth) && !IsMonthStarlet(effectivePeriod.Start.Month)
                && !IsYearStarlet(effectivePeriod.Start.Year) && !IsDayOfWeekStarlet(effectivePeriod.Start.DayOfWeek))
            {
                startDateOk = true;
            }

            if (IsDayStarlet(effectivePeriod.End.DayOfMonth) && IsMonthStarlet(effectivePeriod.End.Month)
                && IsYearStarlet(effectivePeriod.End.Year) && IsDayOfWeekStarlet(effectivePeriod.End.DayOfWeek))
            {
                endDateOk = true;
            }
            else if (!IsDayStarlet(effectivePeriod.End.DayOfMonth) && !IsMonthStarlet(effectivePeriod.End.Month)
                && !IsYearStarlet(effectivePeriod.End.Year) && !IsDayOfWeekStarlet(effectivePeriod.End.DayOfWeek))
            {
                endDateOk = true;
            }

            return (startDateOk && endDateOk);
        }

        /// <summary>
        /// Appends the date to list when it lies inside the range and leaves list unchanged
        /// otherwise. An end counts as open when all its fields are wildcards and as exact when
        /// none are; a mix is neither and is decided only by the field checks.
        /// </summary>
        public static void CheckDayForDateRange(BACnetDateRange bacNetRange, List<DateTime> list, DateTime datumToCheck)
        {
            var isStart = false;
            var isEnd = false;
            var isStartExact = false;
            var isEndExact = false;
            if (IsDayStarlet(bacNetRange.Start.DayOfMonth) && IsMonthStarlet(bacNetRange.Start.Month)
                && IsYearStarlet(bacNetRange.Start.Year) && IsDayOfWeekStarlet(bacNetRange.Start.DayOfWeek))
            {
                isStart = true;
            }

            if (IsDayStarlet(bacNetRange.End.DayOfMonth) && IsMonthStarlet(bacNetRange.End.Month)
                && IsYearStarlet(bacNetRange.End.Year) && IsDayOfWeekStarlet(bacNetRange.End.DayOfWeek))
            {
                isEnd = true;
            }

            if (!IsDayStarlet(bacNetRange.End.DayOfMonth) && !IsMonthStarlet(bacNetRange.End.Month)
               && !IsYearStarlet(bacNetRange.End.Year) && !IsDayOfWeekStarlet(bacNetRange.End.DayOfWeek))
            {
                isEndExact = true;
            }
            if (!IsDayStarlet(bacNetRange.Start.DayOfMonth) && !IsMonthStarlet(bacNetRange.Start.Month)
               && !IsYearStarlet(bacNetRange.Start.Year) && !IsDayOfWeekStarlet(bacNetRange.Start.DayOfWeek))
            {
                isStartExact = true;
            }

            //full starlet range
            if (isStart && isEnd)
            {
                list.Add(datumToCheck);
                return;
            }
            // Open start with an exact, buildable end: dates up to the end are added at once. A
            // later date is not rejected here and goes on to the field checks.
            if (isStart)
            {
                if (isEndExact && bacNetRange.End.Month <= 12 &&
                    bacNetRange.End.DayOfMonth <= DateTime.DaysInMonth(bacNetRange.End.Year, bacNetRange.End.Month))
                {
                    // The end is fully specified here, so the DateTime can be built directly. An
                    // end with a day of 32 to 34, a month of 13 or 14, or a day past the month's
                    // end is left to the field checks below.
                    var endDatum = new DateTime(bacNetRange.End.Year, bacNetRange.End.Month,
                                                bacNetRange.End.DayOfMonth);
                    //end datum bekend
                    if (datumToCheck <= endDatum)
                    {
                        list.Add(datumToCheck);
                        return;
                    }
                }
            }
            // Mirror case: an open end with an exact, buildable start adds dates from the start
            // onward.
            if (isEnd)
            {
                if (isStartExact && bacNetRange.Start.Month <= 12 &&
                    bacNetRange.Start.DayOfMonth <= DateTime.DaysInMonth(bacNetRange.Start.Year, bacNetRange.Start.Month))
                {
                    //begin datum bekend
                    var beginDatum = new DateTime(bacNetRange.Start.Year, bacNetRange.Start.Month,
                                                bacNetRange.Start.DayOfMonth);
                    if (datumToCheck >= beginDatum)
                    {
                        list.Add(datumToCheck);
                        return;
                    }
                }
            }

            // Year window: a date is rejected when an exact start year is after its year or an
            // exact end year is before it; wildcard years pass.
            var check = true;
            if (IsYearStarlet(bacNetRange.Start.Year) || !(bacNetRange.Start.Year > datumToCheck.Year))
            {
                check = true;
            }
            else
            {
                check = false;
            }
            if (check && !IsYearStarlet(bacNetRange.End.Year) && bacNetRange.End.Year < datumToCheck.Year)
                check = false;
            if (check)
            {
                // How months are compared depends on whether either end's month is a wildcard;
                // each helper receives the current result and can only turn it false.
                if (IsMonthStarlet(bacNetRange.Start.Month) || IsMonthStarlet(bacNetRange.End.Month))
                {
                    //Als een van de twee een starlet is...
                    check = CheckWhenStarMonthOrEndMonthIsAStarlet(bacNetRange, check, datumToCheck);
                }
                else
                {
                    check = CheckWhenStartMonthAndEndMonthIsNOTAStarlet(bacNetRange, check, datumToCheck);
                }
            }
            if (check)
            {
                // A weekday bound applies only when the matching day of month is a wildcard. The
                // date's Sunday, which is 0 in .NET, is compared as 7 to match the protocol
                // numbering.
                if (!IsDayOfWeekStarlet(bacNetRange.Start.DayOfWeek) && bacNetRange.Start.DayOfWeek > (datumToCheck.DayOfWeek == DayOfWeek.Sunday ? 7 : (int)datumToCheck.DayOfWeek) && IsDayStarlet(bacNetRange.Start.DayOfMonth))
                {
                    check = false;
                }
                // For example, start weekday 3 and end weekday 5 with wildcard days of month keep
                // Wednesday to Friday: Monday fails 3 > 1 and Saturday fails 5 < 6.
                if (!IsDayOfWeekStarlet(bacNetRange.End.DayOfWeek) && bacNetRange.End.DayOfWeek < (datumToCheck.DayOfWeek == DayOfWeek.Sunday ? 7 : (int)datumToCheck.DayOfWeek) && IsDayStarlet(bacNetRange.End.DayOfMonth))
                {
                    check = false;
                }
            }

            

            if (check)
                list.Add(datumToCheck);
        }

        /// <summary>
        /// Used when neither month is a wildcard. With both years exact, month and day bounds apply
        /// only in the start and end years, so the years in between pass whole. Otherwise the
        /// months form a window repeated each year, which wraps past December when the start month
        /// is larger.
        /// </summary>
        private static bool CheckWhenStartMonthAndEndMonthIsNOTAStarlet(BACnetDateRange bacNetRange, bool check, DateTime datumToCheck)
        {
            if (!IsYearStarlet(bacNetRange.Start.Year) && !IsYearStarlet(bacNetRange.End.Year))
            {
                //jaar is ingevuld
                //maandStart en maandEinde niet is een ster
                if (bacNetRange.Start.Year == datumToCheck.Year && bacNetRange.Start.Month > datumToCheck.Month)
                {
                    check = false;
                }
                if (check && bacNetRange.End.Year == datumToCheck.Year && bacNetRange.End.Month < datumToCheck.Month)
                {
                    check = false;
                }
                if (check && bacNetRange.Start.Year == datumToCheck.Year && !CheckStartdate(bacNetRange, check, datumToCheck))
                {
                    check = false;
                }
                if (check && bacNetRange.End.Year == datumToCheck.Year && !CheckEndDate(bacNetRange, check, datumToCheck))
                {
                    check = false;
                }
            }
            else
            {
                // Non-wrapping window, e.g. March to June: months before 3 or after 6 are
                // rejected.
                if (bacNetRange.Start.Month <= bacNetRange.End.Month)
                {
                    if (bacNetRange.Start.Month > datumToCheck.Month)
                    {
                        check = false;
                    }
                    if (check && bacNetRange.End.Month < datumToCheck.Month)
                    {
                        check = false;
                    }
                }
                else
                {
                    if (!IsYearStarlet(bacNetRange.Start.Year) && bacNetRange.Start.Year == datumToCheck.Year &&
                        bacNetRange.Start.Month > datumToCheck.Month)
                    {
                        check = false;
                    }
                    if (check && !IsYearStarlet(bacNetRange.End.Year) && bacNetRange.End.Year == datumToCheck.Year &&
                        bacNetRange.End.Month < datumToCheck.Month)
                    {
                        check = false;
                    }

                    // Wrapping window, e.g. November to February: month 5 fails since 11 > 5 and 2
                    // < 5, while December and January pass.
                    if (check && (bacNetRange.Start.Month > datumToCheck.Month && bacNetRange.End.Month < datumToCheck.Month))
                    {
                        check = false;
                    }
                }

                // With a wildcard year, the day bounds of the start and end months apply in every
                // year.
                check = CheckStartdate(bacNetRange, check, datumToCheck);
                check = CheckEndDate(bacNetRange, check, datumToCheck);
            }
            return check;
        }

        /// <summary>
        /// Used when at least one month is a wildcard. An exact month on either end still bounds
        /// the month and its day; a wildcard month applies that end's day bound to every month.
        /// </summary>
        private static bool CheckWhenStarMonthOrEndMonthIsAStarlet(BACnetDateRange bacNetRange, bool check, DateTime datumToCheck)
        {
            if (!IsMonthStarlet(bacNetRange.Start.Month))
            {
                // The start month bound applies whenever the start year value is not below the
                // date's year; the start day then goes through CheckStartdate.
                if (bacNetRange.Start.Year >= datumToCheck.Year && bacNetRange.Start.Month > datumToCheck.Month)
                    check = false;
                if (check && !CheckStartdate(bacNetRange, check, datumToCheck))
                {
                    check = false;
                }
            }
            else
            {
                // Wildcard start month: the start day limits every month, e.g. start day 10
                // rejects days 1 to 9 of each month.
                check = CheckStartDateDayOnly(bacNetRange, check, datumToCheck);
                if (IsMonthStarlet(bacNetRange.End.Month))
                    check = CheckEndDateDayOnly(bacNetRange, check, datumToCheck);
            }
            if (check)
            {
                if (!IsMonthStarlet(bacNetRange.End.Month))
                {
                    if (bacNetRange.End.Month < datumToCheck.Month)
                        check = false;
                    if (check && !CheckEndDate(bacNetRange, check, datumToCheck))
                    {
                        check = false;
                    }
                }
                else
                {
                    // With both months wildcard, both day bounds apply to every month, e.g. days
                    // 10 to 20 keep only the 10th to the 20th of each month.
                    if (IsMonthStarlet(bacNetRange.Start.Month))
                        check = CheckStartDateDayOnly(bacNetRange, check, datumToCheck);
                    check = CheckEndDateDayOnly(bacNetRange, check, datumToCheck); 
                }
                    
            }
            return check;
        }

        /// <summary>
        /// Applies the end day only within the end month, except for the parity patterns: day 33
        /// rejects even days and 34 odd days in every month, because the last two checks do not
        /// test the month. An ordinary end day rejects later days of the end month; a wildcard end
        /// day sets no limit.
        /// </summary>
        private static bool CheckEndDate(BACnetDateRange bacNetRange, bool check, DateTime datumToCheck)
        {
            if (check && bacNetRange.End.Month == datumToCheck.Month && bacNetRange.End.DayOfMonth == 33 && datumToCheck.Day % 2 == 0)
            {
                check = false;
            }
            if (check && bacNetRange.End.Month == datumToCheck.Month && bacNetRange.End.DayOfMonth == 34 && datumToCheck.Day % 2 != 0)
            {
                check = false;
            }
            if (check && bacNetRange.End.Month == datumToCheck.Month && !IsDayStarlet(bacNetRange.End.DayOfMonth) &&
                bacNetRange.End.DayOfMonth < datumToCheck.Day && bacNetRange.End.DayOfMonth != 33 &&
                bacNetRange.End.DayOfMonth != 34)
            {
                check = false;
            }
            if (check && bacNetRange.End.DayOfMonth == 33 && datumToCheck.Day % 2 == 0)
            {
                check = false;
            }
            if (check && bacNetRange.End.DayOfMonth == 34 && datumToCheck.Day % 2 != 0)
            {
                check = false;
            }
            return check;
        }

        /// <summary>
        /// Mirror of CheckEndDate for the start: an ordinary start day rejects earlier days of the
        /// start month, and the parity patterns 33 and 34 apply to every month.
        /// </summary>
        private static bool CheckStartdate(BACnetDateRange bacNetRange, bool check, DateTime datumToCheck)
        {
            if (check && bacNetRange.Start.Month == datumToCheck.Month && bacNetRange.Start.DayOfMonth == 33 && datumToCheck.Day % 2 == 0)
            {
                check = false;
            }
            if (check && bacNetRange.Start.Month == datumToCheck.Month && bacNetRange.Start.DayOfMonth == 34 && datumToCheck.Day % 2 != 0)
            {
                check = false;
            }
            if (check && bacNetRange.Start.Month == datumToCheck.Month && !IsDayStarlet(bacNetRange.Start.DayOfMonth) &&
                bacNetRange.Start.DayOfMonth > datumToCheck.Day && bacNetRange.Start.DayOfMonth != 33 &&
                bacNetRange.Start.DayOfMonth != 34)
            {
                check = false;
            }
            if (check && bacNetRange.Start.DayOfMonth == 33 && datumToCheck.Day % 2 == 0)
            {
                check = false;
            }
            if (check && bacNetRange.Start.DayOfMonth == 34 && datumToCheck.Day % 2 != 0)
            {
                check = false;
            }
            return check;
        }

        /// <summary>
        /// Same end-day rules with no month test, for ranges whose months are wildcards: e.g. end
        /// day 15 rejects the 16th onward in every month.
        /// </summary>
        private static bool CheckEndDateDayOnly(BACnetDateRange bacNetRange, bool check, DateTime datumToCheck)
        {
            if (check && bacNetRange.End.DayOfMonth == 33 && datumToCheck.Day % 2 == 0)
            {
                check = false;
            }
            if (check && bacNetRange.End.DayOfMonth == 34 && datumToCheck.Day % 2 != 0)
            {
                check = false;
            }
            if (check && !IsDayStarlet(bacNetRange.End.DayOfMonth) &&
                bacNetRange.End.DayOfMonth < datumToCheck.Day && bacNetRange.End.DayOfMonth != 33 &&
                bacNetRange.End.DayOfMonth != 34)
            {
                check = false;
            }
            return check;
        }

        /// <summary>
        /// Start-day counterpart of CheckEndDateDayOnly; every step can only clear check, so a
        /// false input stays false.
        /// </summary>
        private static bool CheckStartDateDayOnly(BACnetDateRange bacNetRange, bool check, DateTime datumToCheck)
        {
            if (check && bacNetRange.Start.DayOfMonth == 33 && datumToCheck.Day % 2 == 0)
            {
                check = false;
            }
            if (check && bacNetRange.Start.DayOfMonth == 34 && datumToCheck.Day % 2 != 0)
            {
                check = false;
            }
            
            if (!IsDayStarlet(bacNetRange.Start.DayOfMonth) && bacNetRange.Start.DayOfMonth > datumToCheck.Day &&
                bacNetRange.Start.DayOfMonth != 33 && bacNetRange.Start.DayOfMonth != 34)
            {
                check = false;
            }
            return check;
        }

        /// <summary>
        /// Assemble a list in which all the dates are listed on which the calendar entry is True
        /// </summary>
        /// <param name="year">Year for which the list needs to be filled in.</param>
        /// <param name="bacNetWeekNDay">The object this list is filled with the information of</param>
        /// <param name="effectivePeriod">The EffectivePeriod property</param>
        /// <returns>A list of all dates for a year on which the Date List is true</returns>
        public static List<DateTime> DayListForWeekNDay(int year, BACnetWeekNDay bacNetWeekNDay, BACnetDateRange effectivePeriod)
        {
            var returnList = new List<DateTime>();
            var sd = (new DateTime(year, 12, 31) - new DateTime(year, 1, 1)).Days;
            var datumToCheck = new DateTime(year, 1, 1);

            for (var i = 0; i <= sd; i++)
            {
                // The weekday matches when it is a wildcard, equals the .NET value, or is 7 for
                // Sunday, the same rule as CheckDayOfWeek.
                var check = IsDayOfWeekStarlet((int)bacNetWeekNDay.DayOfWeek) || (int)bacNetWeekNDay.DayOfWeek == (int)datumToCheck.DayOfWeek || (int)bacNetWeekNDay.DayOfWeek == (int)datumToCheck.DayOfWeek + 7;
                if (check)
                {
                    if (!IsWeekOfMonthStarlet(bacNetWeekNDay.WeekOfMonth))
                    {
                        //complicated last week calculation
                        if (bacNetWeekNDay.WeekOfMonth == 6)
                        {
                            // Last day of the month; week 6 keeps the final seven days, e.g. for
                            // January 31 - 7 = 24, so the 25th to the 31st pass.
                            var date = new DateTime(datumToCheck.Year, datumToCheck.Month, 1).AddMonths(1).AddDays(-1);
                            if (datumToCheck.Day <= (date.Day - 7))
                                check = false;
                        }
                        else
                        {
                            // Week n spans days 7(n-1)+1 to 7n, e.g. week 2 is the 8th to the 14th
                            // and week 5 the 29th to the month's end.
                            if ((datumToCheck.Day <= 7 * (bacNetWeekNDay.WeekOfMonth - 1)) ||
                                (datumToCheck.Day > (7 * (bacNetWeekNDay.WeekOfMonth))))
                                check = false;
                        }
                    }
                    if (check)
                    {
                        // Odd and even month values are tested first; any other non-wildcard month
                        // must equal the date's month.
                        if (bacNetWeekNDay.Month == eBACnetMonth.Odd)
                        {
                            if (datumToCheck.Month % 2 == 0)
                                check = false;
                        }
                        else if (bacNetWeekNDay.Month == eBACnetMonth.Even)
                        {
                            if (datumToCheck.Month % 2 != 0)
                                check = false;
                        }
                        else if (!IsMonthStarlet((int)bacNetWeekNDay.Month) && (int)bacNetWeekNDay.Month != datumToCheck.Month)
                        {
                            check = false;
                        }
                    }
                }
                if (check)
                {
                    returnList.Add(datumToCheck);
                }
                datumToCheck = datumToCheck.AddDays(1);
            }

            if (effectivePeriod != null)
            {
                if (CheckForValidEffectivePeriod(effectivePeriod))
                {
                    var returnList2 = new List<DateTime>();
                    foreach (var dateTime in returnList)
                    {
                        CheckDayForDateRange(effectivePeriod, returnList2, dateTime);
                    }
                    return returnList2;
                }
            }
            return returnList;
        }

        /// <summary>
        /// Any year outside 1900 to 3000 counts as unspecified and matches every year.
        /// </summary>
        private static bool IsYearStarlet(int year)
        {
            if (year < 1900 || year > 3000)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Only values outside 1 to 14 are wildcards; 13 and 14 stay in range because callers read
        /// them as odd and even months.
        /// </summary>
        private static bool IsMonthStarlet(int month)
        {
            if (month < 1 || month > 14)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Values 32 to 34 stay in range, so they are not wildcards; callers read them as last, odd
        /// and even day.
        /// </summary>
        private static bool IsDayStarlet(int day)
        {
            if (day < 1 || day > 34)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Weekdays run 1 to 7; any other value matches every day.
        /// </summary>
        private static bool IsDayOfWeekStarlet(int dayOfWeek)
        {
            if (dayOfWeek < 1 || dayOfWeek > 7)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Weeks 1 to 6 are real values, with 6 meaning the month's last seven days in
        /// DayListForWeekNDay.
        /// </summary>
        private static bool IsWeekOfMonthStarlet(int weekOfMonth)
        {
            if (weekOfMonth < 1 || weekOfMonth > 6)
            {
                return true;
            }
            return false;
        }
        #endregion
    }
}
