using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.Design;
using System.Windows.Forms;

namespace pelbeDex.UI.Design
{
    /// <summary>
    /// <see cref="DesignerActionList"/> for a <see cref="PopupControl"/>.
    /// </summary>
    internal class PopupDesignerActionList : DesignerActionList
    {
        private PopupDesigner designer;

        /// <summary>
        /// Initialize a new instance of <see cref="PopupDesignerActionList"/>.
        /// </summary>
        /// <param name="designer"><see cref="PopupDesigner"/> bound to the list.</param>
        public PopupDesignerActionList(PopupDesigner designer) : base(designer.Component)
        {
            this.designer = designer;
        }

        /// <summary>
        /// Actions for the list.
        /// </summary>
        /// <returns></returns>
        public override DesignerActionItemCollection  GetSortedActionItems()
        {
            DesignerActionItemCollection actionItems = new DesignerActionItemCollection();

            actionItems.Add(new DesignerActionMethodItem(this, "DisplayDialog", "Modify Popup Style", "Action", "Modify Style"));

            return actionItems;
        }

        /// <summary>
        /// Display the dialog for modifying the popup style.
        /// </summary>
        public void DisplayDialog()
        {
            PopupStyleDialog dialog = new PopupStyleDialog(designer.PopupControl);

            DialogResult dialogResult = dialog.ShowDialog();

            if (dialogResult == DialogResult.OK)
            {
                designer.PopupControl = dialog.PopupControl;
                InvokeStylePropertyChanges();
                designer.UpdateDesignTimeHtml();
            }

            dialog.Dispose();
        }

        /// <summary>
        /// Invoke property changes for all properties on-the-fly so that they can be serialized properly.
        /// </summary>
        /// <remarks>If we don't do this, the designer doesn't add the corresponding attributes to the 
        /// markup until you set a property.</remarks>
        private void InvokeStylePropertyChanges()
        {
            PropertyDescriptorCollection properties = TypeDescriptor.GetProperties(designer.PopupControl);

            foreach (PropertyDescriptor property in properties)
            {
                bool invoke = false;

                foreach (Attribute attribute in property.Attributes)
                {
                    if (attribute.GetType() == typeof(PopupPainterStyleAttribute))
                    {
                        invoke = true;
                        break;
                    }
                }

                if (invoke)
                {
                    ControlDesigner.InvokeTransactedChange(designer.PopupControl, new TransactedChangeCallback(UpdateDesignTimeHtml), designer.PopupControl, string.Empty, property);
                }
            }
        }

        /// <summary>
        /// Wrapper to UpdateDesignTimeHtml.
        /// </summary>
        /// <param name="argument">Null.</param>
        /// <returns>True.</returns>
        private bool UpdateDesignTimeHtml(object argument)
        {
            designer.UpdateDesignTimeHtml();

            return true;
        }
    }
}
