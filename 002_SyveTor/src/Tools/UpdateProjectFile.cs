using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml.Linq;
using System.Xml.XPath;

namespace SyveTor.Tools
{
    /// <summary>
    /// This class updates the project file to the current version of BACeye
    /// 
    /// Every file has a version number.
    /// This number is used to update the project files to the current project file structure
    /// which can be different with every release.
    /// </summary>
    public static class UpdateProjectFile
    {
        public static System.Boolean Update(
            System.String path,
            System.String baceyeVersion,
            out System.String error)
        {

            System.Boolean state = true;
            error = System.String.Empty;

            // XDocument.Load throws for a missing or malformed file, and nothing here catches it.
            System.Xml.Linq.XDocument xdoc = XDocument.Load(path);

            // The XPath is evaluated from the document node, so it matches only when the root
            // element is named Project.
            System.Xml.Linq.XElement node = xdoc.XPathSelectElement("Project/UpdateVersion");
            if (node == null)
            {
                // Update Versionsnummer in Projektdatei
                state = UpdateProjectFile.SaveFileWithNewVersion(xdoc, path, "1.0.0.0", true, out error);
            }
            // Stops when the UpdateVersion element could not be created or saved.
            if (state == false) return state;

            // Queried again so that an element added just above is found. If the root is not named
            // Project, the element added there is not matched, and the method returns the
            // 'UpdateVersion'-Tag error.
            node = xdoc.XPathSelectElement("Project/UpdateVersion");
            if (node != null)
            {
                System.Version fileVersion;
                // Version.TryParse accepts two to four numeric components, so "1.0" parses and
                // "abc" fails.
                System.Boolean success = System.Version.TryParse(node.Value, out fileVersion);
                if (success)
                {
                    #region Update BACeye 1.0.1.0

                    // Versionsnummer der Datei im Vergleich zu einem heute relevanten Stand
                    state = UpdateProjectFile.Update_1_0_1_0(xdoc, fileVersion, path, baceyeVersion, out error);
                    // A failing step ends the chain, and later steps do not run.
                    if (state == false) return state;

                    #endregion

                    #region Update BACeye 1.0.2.1

                    // Versionsnummer der Datei im Vergleich zu einem heute relevanten Stand
                    state = UpdateProjectFile.Update_1_0_2_1(xdoc, fileVersion, path, baceyeVersion, out error);
                    if (state == false) return state;
                    #endregion
                }
                else
                {
                    error = "UpdateProjectFile - Update - Error while parsing version.";
                    return false;
                }
            }
            else
            {
                error = "UpdateProjectFile - Construktor - Can not find 'UpdateVersion'-Tag";
                return false;
            }
            return state;
        }

        #region Parser Versions 1.0.2.1

        private static System.Boolean Update_1_0_2_1(
            System.Xml.Linq.XDocument xdoc,
            System.Version fileVersion,
            System.String path,
            System.String baceyeVersion,
            out System.String error)
        {
            System.Boolean state = true;
            error = System.String.Empty;

            // Pairs of column element name and default width. Only columns that exist and have no
            // ColumnWidth receive one, for example ObjectId gets 50.
            System.Collections.Generic.List<Tuple<System.String, System.Int32>> list = new System.Collections.Generic.List<System.Tuple<System.String, System.Int32>>()
            {
                new System.Tuple<System.String, System.Int32>("ObjectId",50),
                new System.Tuple<System.String, System.Int32>("ObjectName",350),
                new System.Tuple<System.String, System.Int32>("Description",350),
                new System.Tuple<System.String, System.Int32>("PresentValue",140),
                new System.Tuple<System.String, System.Int32>("StatusInAlarm",14),
                new System.Tuple<System.String, System.Int32>("StatusFault",14),
                new System.Tuple<System.String, System.Int32>("IsOutOfService",14),
                new System.Tuple<System.String, System.Int32>("IsOverridden",14),
                new System.Tuple<System.String, System.Int32>("COVSubscription",20),
                new System.Tuple<System.String, System.Int32>("ObjectTypeNameShort",60),
            };

            System.Version startVersion;
            if (System.Version.TryParse("1.0.2.1", out startVersion))
            {
                if (fileVersion < startVersion)
                {
                    System.Boolean changes = false;

                    // XPathSelectElement returns the first match, so only the first Protocol's
                    // ObjectList is touched. When there is none, nothing changes and the step
                    // succeeds.
                    System.Xml.Linq.XElement node = xdoc.XPathSelectElement("Project/Protocols/Protocol/ObjectList");
                    if (node != null)
                    {
                        foreach (Tuple<System.String, System.Int32> item in list)
                        {
                            System.Xml.Linq.XElement xe = node.Element(item.Item1);
                            if (xe != null)
                            {
                                System.Xml.Linq.XElement width = xe.Element("ColumnWidth");

                                // An existing ColumnWidth is kept as it is, so widths already
                                // stored in the file survive. New widths are written with
                                // InvariantCulture.
                                if (width == null)
                                {
                                    // Breite des Tabellenspalte
                                    System.Xml.Linq.XElement widthNode = new XElement("ColumnWidth") { Value = item.Item2.ToString(System.Globalization.CultureInfo.InvariantCulture) };
                                    xe.Add(widthNode);

                                    changes = true;
                                }
                            }
                        }

                        System.Xml.Linq.XElement oti = node.Element("ObjectTypeNameShort");
                        if (oti != null)
                        {
                            System.Xml.Linq.XElement filter = oti.Element("Filter");
                            if (filter != null)
                            {
                                System.Xml.Linq.XAttribute isSearchKey = filter.Attribute("isSearchKey");
                                if (isSearchKey != null)
                                {
                                    // The comparison is exact and case-sensitive, so only the
                                    // literal "False" is switched and values such as "false" stay
                                    // unchanged.
                                    if (isSearchKey.Value == "False")
                                    {
                                        isSearchKey.Value = "True";
                                        changes = true;
                                    }
                                }
                            }
                        }

                    }

                    // Without changes no save happens, and UpdateVersion keeps whatever value is
                    // already stored.
                    if (changes == true)
                    {
                        state = UpdateProjectFile.SaveFileWithNewVersion(xdoc, path, baceyeVersion, false, out error);
                    }
                }
            }
            else
            {
                error = "UpdateProjectFile - Update_1_0_2_1 - Error while parsing version.";
                return false;
            }

            return state;
        }
        #endregion
        #region Parser Versions 1.0.1.0

        private static System.Boolean Update_1_0_1_0(
            System.Xml.Linq.XDocument xdoc, 
            System.Version fileVersion, 
            System.String path,
            System.String baceyeVersion,
            out System.String error)
        {
            System.Boolean state = true;
            error = System.String.Empty;

            System.Version startVersion;
            if (System.Version.TryParse("1.0.1.0", out startVersion))
            {
                if (fileVersion < startVersion)
                {
                    XElement node = xdoc.XPathSelectElement("Project/Protocols/Protocol/ObjectList");
                    if (node != null)
                    {
                        XElement search = node.Element("IsUnreliable");
                        if (search != null)
                        {
                            // Only the element name changes, so its children and attributes move
                            // along with it.
                            search.Name = "IsOverridden";
                            // A failed save sets state to false, but the IsOverridden check below
                            // still runs before that state is returned.
                            state = UpdateProjectFile.SaveFileWithNewVersion(xdoc, path, baceyeVersion, false, out error);
                        }

                        // This check runs whether or not a rename happened. An old file whose
                        // ObjectList has neither element fails the whole update, while a file with
                        // no ObjectList passes.
                        XElement search1 = node.Element("IsOverridden");
                        if (search1 == null)
                        {
                            error = "UpdateProjectFile - Update_1_0_1_0 - IsOverridden is not found.";
                            return false;
                        }
                    }
                }
            }
            else
            {
                error = "UpdateProjectFile - Update_1_0_1_0 - Error while parsing version.";
                return false;
            }

            return state;
        }
        #endregion

        /// <summary>
        /// With mustCreate set, appends a new UpdateVersion holding the given version. Otherwise it
        /// overwrites the existing one. In both cases the entire document is saved, including any
        /// edits the calling step made.
        /// </summary>
        private static System.Boolean SaveFileWithNewVersion(
            System.Xml.Linq.XDocument xdoc, 
            System.String path, 
            System.String baceyeVersion,
            System.Boolean mustCreate,
            out System.String error)
        {
            error = System.String.Empty;

            if (mustCreate)
            {
                System.Xml.Linq.XElement versionElement = new XElement("UpdateVersion");
                versionElement.Value = baceyeVersion;
                if (xdoc.Root != null)
                {
                    // Add places the element as the root's last child, whatever the root is named.
                    xdoc.Root.Add(versionElement);
                    xdoc.Save(path);
                }
                else
                {
                    error = "UpdateProjectFile - SaveFileWithNewVersion - Root Element is NULL";
                    return false;
                }
            }
            else
            {
                System.Xml.Linq.XElement versionNode = xdoc.XPathSelectElement("Project/UpdateVersion");
                if (versionNode != null)
                {
                    versionNode.Value = baceyeVersion;
                    // Because the full document is written, edits made earlier in the same
                    // XDocument are persisted together with the version.
                    xdoc.Save(path);
                }
                else
                {
                    error = "UpdateProjectFile - SaveFileWithNewVersion - Can not find 'UpdateVersion'-Tag";
                    return false;
                }
            }
            return true;
        }
    }
}
