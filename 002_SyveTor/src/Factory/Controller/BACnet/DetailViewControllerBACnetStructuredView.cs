/*
 * Presents a structured view BACnet object as bindable properties, built on
 * DetailViewControllerBACnet. NodeSubtype reads a value from TryGetChangedValueString first, then
 * the model's string, then empty, and its setter passes edits to AddChangedValue only for a
 * property that has an id and is not read-only. NodeType, SubordinateList and
 * SubordinateAnnotations have no setters, and NotifyAll refreshes all four names after the base's
 * notifications.
 */
using System.Collections.Generic;
using SolreZo.BACnet.BACnetBaseLibrary;
using SolreZo.BACnet.BACnetObjectLibrary;

namespace SyveTor.Factory.Controller.BACnet
{
    public class DetailViewControllerBACnetStructuredView : DetailViewControllerBACnet
    {
        private readonly bool _deviceSupportsReadPropMultiple;

        public DetailViewControllerBACnetStructuredView(Model.BACnet.BACnetObjectStructuredView bacObj, BACnetDeviceInstance deviceInstance)
            : base(bacObj, deviceInstance)
        {
            // bacObj is dereferenced here, so it must not be null. The flag is copied once and
            // does not follow later changes to the model.
            _deviceSupportsReadPropMultiple = bacObj.DeviceSupportsPropReadMultiple;
        }

        /// <summary>
        /// The cast gives null when Instance is not a BACnetObjectStructuredView, and the Property
        /// accessors dereference it directly, so Instance must hold that type when they are read.
        /// </summary>
        private Model.BACnet.BACnetObjectStructuredView TypedInstance => Instance as Model.BACnet.BACnetObjectStructuredView;

        #region descriptionNodeSubtype

        public string NodeSubtype
        {
            get
            {
                string value;
                if (TryGetChangedValueString(PropertyNodeSubtype, out value))
                {
                    return value;
                }
                if (PropertyNodeSubtype != null && PropertyNodeSubtype.Value != null)
                {
                    return PropertyNodeSubtype.Value;
                }
                // An empty string stands for both a missing property and a null model string.
                return (string.Empty);
            }
            set
            {
                // Writes are dropped without notification when there is no instance or property,
                // or when the property lacks an id or is read-only.
                if (Instance != null && PropertyNodeSubtype != null)
                {
                    if (PropertyNodeSubtype.PropertyId.HasValue && !PropertyNodeSubtype.IsReadOnly)
                    {
                        AddChangedValue(PropertyNodeSubtype, value);
                        NotifyPropertyChanged("NodeSubtype");
                    }
                }
            }
        }

        public Model.BACnet.BACnetPropertyObjectString PropertyNodeSubtype => TypedInstance.NodeSubtype;

        #endregion

        #region descriptionNodeType

        public uint NodeType
        {
            get
            {
                uint value;
                // Even though NodeType has no setter, the getter still checks
                // TryGetChangedValueUInt before the model, and it returns 0 when the property is
                // missing.
                if (TryGetChangedValueUInt(PropertyNodeType, out value))
                {
                    return value;
                }
                if (PropertyNodeType != null)
                {
                    return PropertyNodeType.Value;
                }
                return (0);
            }
        }

        public Model.BACnet.BACnetPropertyObjectUInt PropertyNodeType => TypedInstance.NodeType;

        #endregion

        #region SubordinateList

        /// <summary>
        /// A new empty list is returned when the property or its value is null, so additions to it
        /// are not kept.
        /// </summary>
        public List<BACnetDevObjReference> SubordinateList
        {
            get
            {
                if (PropertySubordinateList != null && PropertySubordinateList.Value != null)
                {
                    return (PropertySubordinateList.Value);
                }
                return (new List<BACnetDevObjReference>());
            }
        }

        public Model.BACnet.BACnetPropertyObjectListBACnetDevObjReference PropertySubordinateList => TypedInstance.SubordinateList;

        #endregion

        #region SubordinateAnnotations

        public List<string> SubordinateAnnotations
        {
            get
            {
                List<string> value;
                // Annotations are looked up in three steps: TryGetChangedValueListString first,
                // then the model list, then a new empty list.
                if (TryGetChangedValueListString(PropertySubordinateAnnotations, out value))
                {
                    return value;
                }
                if (PropertySubordinateAnnotations != null && PropertySubordinateAnnotations.Value != null)
                {
                    return PropertySubordinateAnnotations.Value;
                }
                return (new List<string>());
            }
        }

        public Model.BACnet.BACnetPropertyObjectListString PropertySubordinateAnnotations => TypedInstance.SubordinateAnnotations;
        


        /// <summary>
        /// Raising the notification makes bindings re-read the getter, which returns the staged or
        /// model list and not the values passed in.
        /// </summary>
        public void SaveSubordinateAnnotationsToDevice(List<string> values)
        {
            //we are not writing! if we write the values we write the annotations on our device!
            NotifyPropertyChanged("SubordinateAnnotations");
        }
        #endregion

        /// <summary>
        /// Base notifications run first, followed by the four structured view names.
        /// </summary>
        public override void NotifyAll()
        {
            base.NotifyAll();

            #region descriptionNodeSubtype

            NotifyPropertyChanged("NodeSubtype");

            #endregion

            #region descriptionNodeType

            NotifyPropertyChanged("NodeType");

            #endregion

            #region SubordinateList

            NotifyPropertyChanged("SubordinateList");

            #endregion

            #region SubordinateAnnotations

            NotifyPropertyChanged("SubordinateAnnotations");

            #endregion
        }
    }
}
