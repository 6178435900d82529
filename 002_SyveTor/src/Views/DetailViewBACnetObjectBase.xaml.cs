/*
 * Shows a BACnet object's details with a search box sized like the group view's. The view has no
 * send or refresh button, so both of those overrides return null, and only the proprietary tab is
 * handed to the base class.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using SyveTor.Factory.Controller.BACnet;
using SyveTor.Model;


using SyveTor.StringTables;

namespace SyveTor.Views
{
    public partial class DetailViewBACnetObjectBase : DetailViewBase
    {
        public DetailViewBACnetObjectBase()
        {
            InitializeComponent();
            
            this.txtSearch.ReferenceControl = this;
            this.txtSearch.TextBoxWidth = 331;
        }

        protected override Button SendButton
        {
            get { return null; }
        }

        protected override Button RefreshButton
        {
            get { return null; }
        }

        protected override TabItem TabItemProperietaryProperties
        {
            get { return this.tabProprietary; }
        }
    }
}
