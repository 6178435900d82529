/*
 * Highlights text that matches a search string in the controls of a WPF visual tree, and offers
 * helpers that search up or down that tree for particular elements. SearchText stores the search
 * string in a static field and walks the tree depth-first. Each text block, text box or combo box
 * goes to a highlighter that reads that field, so a match turns yellow and a miss is reset. In
 * text blocks only the matching fragments are highlighted, with the search string escaped for use
 * in a regular expression. The Find methods recurse upward or downward and return null when
 * nothing qualifies.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using SyveTor.Controls;
using System.Text.RegularExpressions;
using System.Windows.Documents;

namespace SyveTor.Tools
{
    public class SearchClass
    {
        /// <summary>
        /// Read by every highlight method instead of a parameter; SearchText must set it before the
        /// tree walk starts.
        /// </summary>
        private static string _searchText;

        public static void SearchText(string textForSearch, DependencyObject objectForSearch)
        {
            _searchText = textForSearch;
            FindChild(objectForSearch);
        }

        /// <summary>
        /// Visits every visual child depth-first. The work is done by the highlighting side effect;
        /// result only ever receives what the recursion returns, starting from null, and SearchText
        /// ignores it.
        /// </summary>
        private static DependencyObject FindChild(DependencyObject reference)
        {
            DependencyObject result = null;
            bool moveInto = true;
            if (reference != null)
            {
                int countChild = VisualTreeHelper.GetChildrenCount(reference);
                for (int i = 0; i < countChild; i++)
                {
                    DependencyObject child = VisualTreeHelper.GetChild(reference, i) as DependencyObject;
                    // Matching uses the exact runtime type name, so a derived control is handled
                    // only if its own type name is listed here.
                    switch (child.DependencyObjectType.Name)
                    {
                        case "TextBlock":
                        case "TextBlockLabel":
                        case "TextBlockView":
                            HighlightSearchTextInTextBlock(child);
                            break;
                        case "TextBox":
                        case "TextBoxView":
                        case "TextBoxViewDouble":
                            HighlightSearchTextInTextBox(child);
                            break;
                        case "ComboBox":
                            HighlightSearchTextInComboBox(child);
                            // Bei einer ComboBox kein weiteres Durchsuchen
                            moveInto = false;
                            break;
                    }

                    if (moveInto)
                    {
                        result = FindChild(child);
                    }
                    else
                    {
                        moveInto = true; //auf true setzen, da der nächste nicht unbedingt eine ComboBox ist.
                    }
                }
            }

            return result;
        }

        private static void HighlightSearchTextInTextBox(DependencyObject dependencyObject)
        {
            var textBox = dependencyObject as TextBox;
            if (textBox != null)
            {
                // An empty search text never matches, so clearing the search resets every text box
                // to white; "mp" matches "Temperature" regardless of case.
                if (_searchText.Length > 0 && textBox.Text.IndexOf(_searchText, StringComparison.InvariantCultureIgnoreCase) > -1)
                {
                    textBox.Background = Brushes.Yellow;
                }
                else
                {
                    textBox.Background = Brushes.White;
                }
            }
        }

        private static void HighlightSearchTextInComboBox(DependencyObject dependencyObject)
        {
            var comboBox = dependencyObject as ComboBox;
            if (comboBox != null)
            {
                // Compares against the combo box's Text, its displayed selection, not the items in
                // its list.
                if (_searchText.Length > 0 && comboBox.Text.IndexOf(_searchText, StringComparison.InvariantCultureIgnoreCase) > -1)
                {
                    comboBox.Background = Brushes.Yellow;
                }
                else
                {
                    comboBox.Background = Brushes.White;
                }
            }
        }

        private static void HighlightSearchTextInTextBlock(DependencyObject dependencyObject)
        {
            var textBlock = dependencyObject as TextBlock;
            if (textBlock != null)
            {
                // The capturing group makes Split keep each match as its own element: text "Flow
                // rate" with search "o" splits into "Fl", "o" and "w rate".
                Regex regex = new Regex(string.Format("({0})", MaskedMetaCharacterInSearchString(_searchText)), RegexOptions.IgnoreCase);
                if (_searchText.Length == 0)
                {
                    // Leeren des TextBlocks bei leerem Suchtext um Fehler beim Visible Array zu vermeiden.
                    string s = textBlock.Text;
                    textBlock.Inlines.Clear();
                    textBlock.Inlines.Add(s);
                }
                else
                {
                    string[] s = regex.Split(textBlock.Text);

                    textBlock.Inlines.Clear();
                    foreach (string t in s)
                    {
                        // Only pieces that match the search become yellow runs; the others are
                        // added back as plain text.
                        if (regex.Match(t).Success)
                        {
                            var r = new Run(t) { Background = Brushes.Yellow };
                            textBlock.Inlines.Add(r);
                        }
                        else
                        {
                            textBlock.Inlines.Add(t);
                        }
                    }
                }
            }
        }

        private static string MaskedMetaCharacterInSearchString(string searchString)
        {
            string result = string.Empty;

            // Backslashes are doubled first, because doing it later would double the backslashes
            // added by the following replacements; "a.b(" becomes "a\.b\(" and then matches those
            // characters literally.
            result = searchString.Replace(@"\", @"\\");

            result = result.Replace("(", @"\(");
            result = result.Replace("[", @"\[");
            result = result.Replace("{", @"\{");

            result = result.Replace(")", @"\)");
            result = result.Replace("]", @"\]");
            result = result.Replace("}", @"\}");

            result = result.Replace("*", @"\*");
            result = result.Replace("+", @"\+");
            result = result.Replace(".", @"\.");

            result = result.Replace("^", @"\^");
            result = result.Replace("|", @"\|");
            result = result.Replace("$", @"\$");

            result = result.Replace("?", @"\?");
            result = result.Replace("-", @"\-");

            return result;
        }

        /// <summary>
        /// Checks only ancestors, never the starting element itself, and returns the first Border
        /// whose Tag converts to the string "OutBorder".
        /// </summary>
        public static DependencyObject FindParentOutBorder(DependencyObject reference)
        {
            DependencyObject result = null;
            bool moveInto = true;
            if (reference != null)
            {
                var parentOutBorder = VisualTreeHelper.GetParent(reference);
                var outBorder = parentOutBorder as Border;
                if (outBorder != null)
                {
                    if (outBorder.Tag != null && outBorder.Tag.ToString() == "OutBorder")
                    {
                        moveInto = false;
                        result = parentOutBorder;
                    }
                }

                if (moveInto)
                {
                    // At the top of the tree GetParent yields null, and the next call returns
                    // null, which ends the walk.
                    result = FindParentOutBorder(parentOutBorder);
                }
            }

            return result;
        }


        /// <summary>
        /// Same upward walk as FindParentOutBorder, but it looks for a Window whose Name is "Main".
        /// </summary>
        public static DependencyObject FindParentMainWindow(DependencyObject refrence)
        {
            DependencyObject result = null;
            bool moveInto = true;
            if (refrence != null)
            {
                DependencyObject parent = VisualTreeHelper.GetParent(refrence);
                var parentWindow = parent as Window;
                if (parentWindow != null)
                {
                    if (parentWindow.Name == "Main")
                    {
                        moveInto = false;
                        result = parent;
                    }
                }

                if (moveInto)
                {
                    result = FindParentMainWindow(parent);
                }
            }

            return result;
        }

        /// <summary>
        /// A visible list control ends the loop, whether found directly or by a nested search.
        /// </summary>
        public static DependencyObject FindChildViewListControl(DependencyObject reference)
        {
            DependencyObject result = null;
            if (reference != null)
            {
                var countChild = VisualTreeHelper.GetChildrenCount(reference);
                for (var i = 0; i < countChild; i++)
                {
                    var child = VisualTreeHelper.GetChild(reference, i) as DependencyObject;
                    var viewListControl = child as ViewListControl;
                    if (viewListControl != null)
                    {
                        if (viewListControl.IsListVisible)
                        {
                            result = child;
                            break;
                        }
                    }
                    // A list control that is not visible is still searched, so a visible one
                    // nested inside it can be returned.
                    result = FindChildViewListControl(child);
                    if (result != null)
                    {
                        break;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Depth-first search for the first MenuItem whose Name equals childName; null when none is
        /// found.
        /// </summary>
        public static DependencyObject FindChildMenu(DependencyObject reference, string childName)
        {
            DependencyObject result = null;
            if (reference != null)
            {
                var countChild = VisualTreeHelper.GetChildrenCount(reference);
                for (var i = 0; i < countChild; i++)
                {
                    // A direct match leaves the loop through break, but a match found by the
                    // recursion does not; this check makes the later children be skipped.
                    if (result == null)
                    {
                        var child = VisualTreeHelper.GetChild(reference, i);
                        var menuItem = child as MenuItem;
                        if (menuItem != null)
                        {
                            if (menuItem.Name == childName)
                            {
                                result = child;
                                break;
                            }
                        }
                        result = FindChildMenu(child, childName);
                    }
                }
            }

            return result;
        }
    }
}
