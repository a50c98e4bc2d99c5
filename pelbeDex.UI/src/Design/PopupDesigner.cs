/*
 * Produces the design-time preview of a PopupControl by rendering temporary standard web controls
 * into an HTML string. Initialize stores the component in the control field that every other
 * member reads, so it must run before any preview is requested. The region-aware overload ignores
 * its regions and delegates to the plain one. That method picks the text to show from the
 * control's nullable state, then lets ControlDisplay decide which text box, label, button or image
 * button get styled and rendered.
 */
using System;
using System.ComponentModel;
using System.Web.UI;
using System.Web.UI.Design;
using System.Web.UI.WebControls;
using System.ComponentModel.Design;
using System.Globalization;
using System.IO;

namespace pelbeDex.UI.Design
{
	public class PopupDesigner : ControlDesigner
	{
		private PopupControl control;
		public PopupControl PopupControl
		{
			get { return control; }
			set { control = value; }
		}

		public override DesignerActionListCollection ActionLists
		{
			get
			{
				DesignerActionListCollection col = base.ActionLists;
				// Appends the popup-specific action list after whatever the base designer
				// supplies, so the base entries come first.
				col.Add(new PopupDesignerActionList(this));
				return col;
			}
		}

		public override void Initialize(IComponent component)
		{
			base.Initialize(component);
			control = (PopupControl)component;
		}

		public override string GetDesignTimeHtml(DesignerRegionCollection regions)
		{
			return GetDesignTimeHtml();
		}

		public override string GetDesignTimeHtml()
		{
			// Only show those interesting stuff from PopupControl
			DisplayType controlDisplay = control.ControlDisplay;
			string buttonText = control.Text;
			string textInput, textInputLabel;
			// When the control allows no value and none is selected, the text box stays empty
			// while a label shows NullableLabelText instead; otherwise both show the same
			// formatted value.
			if (control.Nullable && ! control.GetSelectedValue().HasValue)
      {
        textInput = String.Empty;
        textInputLabel = control.NullableLabelText;
      }
      else
      {
        textInput = control.GetInternalFormattedValue();
        textInputLabel = textInput;
      }
			// ResolveUrl turns an application-relative ImageUrl into a URL the designer can
			// display.
			string buttonImageUrl = control.ResolveUrl(control.ImageUrl);
			bool enabled = control.Enabled;

			// Invariant culture keeps the writer's own formatting independent of the designer's
			// locale.
			StringWriter sw = new StringWriter(CultureInfo.InvariantCulture);
			HtmlTextWriter htw = new HtmlTextWriter(sw);

      TextBox textBox = new TextBox();
			Label textBoxLabel = new Label();
			Button button = new Button();
			ImageButton imageButton = new ImageButton();

			// Each case renders its pieces into htw in order, so the text box or label comes
			// before the button or image; a ControlDisplay value outside these six cases renders
			// nothing and returns an empty string.
			switch (controlDisplay)
			{
				case DisplayType.TextBoxButton:
				{
					textBox.Text = textInput;
					textBox.Enabled = enabled;
					textBox.Height = control.Height;
					textBox.Width = control.Width;
					// Only the button takes the control's height here; its width is left to fit
					// its own text.
					button.Height = control.Height;
					textBox.MergeStyle(control.TextBoxLabelStyle);

					button.Text = buttonText;
					button.Enabled = enabled;
					button.MergeStyle(control.ButtonStyle);
					
					textBox.RenderControl(htw);
					button.RenderControl(htw);
					break;
				}
				case DisplayType.TextBoxImage:
				{
					textBox.Text = textInput;
					textBox.Enabled = enabled;
					textBox.Height = control.Height;
					textBox.Width = control.Width;
					textBox.MergeStyle(control.TextBoxLabelStyle);

					imageButton.ImageUrl = buttonImageUrl;
					
					textBox.RenderControl(htw);
					imageButton.RenderControl(htw);
					break;
				}
				case DisplayType.LabelButton:
				{
					textBoxLabel.Text = textInputLabel;
					textBoxLabel.Enabled = enabled;
					textBoxLabel.MergeStyle(control.TextBoxLabelStyle);

					button.Text = buttonText;
					button.Enabled = enabled;

					textBoxLabel.RenderControl(htw);
					button.RenderControl(htw);
					break;
				}
				case DisplayType.LabelImage:
				{
					textBoxLabel.Text = textInputLabel;
					textBoxLabel.Enabled = enabled;
					textBoxLabel.MergeStyle(control.TextBoxLabelStyle);

					imageButton.ImageUrl = buttonImageUrl;

					textBoxLabel.RenderControl(htw);
					imageButton.RenderControl(htw);
					break;
				}
				case DisplayType.Button:
				{
					button.Text = buttonText;
					button.Enabled = enabled;
					button.RenderControl(htw);
					break;
				}
				case DisplayType.Image:
				{
					imageButton.ImageUrl = buttonImageUrl;

					imageButton.RenderControl(htw);
					break;
				}
			}
			return sw.ToString();
		}
	}
}
