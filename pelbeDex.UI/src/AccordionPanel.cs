/*
 * Makes a collapsable panel part of a client-side accordion, but only for user agents containing
 * "MSIE" or "Gecko"; any other browser has Collapsable switched off. On pre-render it adds the
 * panel's client ID and group name to a page-wide array, points the base toggle callback at a
 * browser-specific bubble function, and registers the shared accordion script once per page. It
 * then builds a per-panel script, which Render writes after the base markup, so Render relies on
 * OnPreRender having filled m_javascript first.
 */
using System;
using System.ComponentModel;
using System.Text;

namespace pelbeDex.UI
{
	public class AccordionPanel : CollapsablePanel
	{
		/// <summary>
		/// Rebuilt on every pre-render; it stays empty when the panel is not collapsable.
		/// </summary>
		private StringBuilder m_javascript;

		[Category("Appearance")]
		[Bindable(false)]
		[DefaultValue("")]
		[Description("The path to the external resource javascript file for the AccordionPanel.")]
		public virtual string AccordionExternalResourcePath
		{
			get
			{
				// Backed by ViewState, so a never-set value reads as "" rather than null.
				object mExternalResourcePath = ViewState["AccordionExternalResourcePath"];
				if(mExternalResourcePath != null)
					return((string) mExternalResourcePath);
				else
					return "";
			}

			set
			{
				ViewState["AccordionExternalResourcePath"] = value;
			}
		}

		[Category("Behavior")]
		[Bindable(true)]
		[DefaultValue("")]
		[Description("Indicates the group name this accordion panel is grouped by.")]
		public virtual string GroupName
		{
			get
			{
				// Placed in single quotes inside the array entry built during pre-render.
				object mGroupName = ViewState["GroupName"];
				if(mGroupName != null)
					return((string) mGroupName);
				else
					return "";
			}

			set
			{
				ViewState["GroupName"] = value;
			}
		}

		// obsolete
		[Bindable(false),Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Obsolete("The JavascriptOnToggleFunction property is not available in the AccordionPanel.", true)]
		public override string JavascriptOnToggleFunction
		{
			get { return base.JavascriptOnToggleFunction; }
			// Any assignment throws, so OnPreRender writes base.JavascriptOnToggleFunction
			// directly to get past this override.
			set { throw new Exception("The JavascriptOnToggleFunction property is not available in the AccordionPanel."); }
		}


		protected override void OnPreRender(EventArgs e)
		{
			// A missing user agent becomes "", which falls through to the unsupported branch.
			string ua = System.Web.HttpContext.Current.Request.UserAgent ?? "";
			
			// "MSIE" is tested first, so a user agent containing both tokens takes the IE branch.
			if(ua.IndexOf("MSIE") >= 0)
			{
				//register the id for this accordion panel
				if(Collapsable)
					this.Page.RegisterArrayDeclaration("AccordionPanel_IDArray", "new AccordionPanel_IE_Object('" + this.ClientID  + "', '" + GroupName + "')");
					
				//add OnToggle function
				base.JavascriptOnToggleFunction = "AccordionPanel_IE_OnToggleBubble";
				// Keyed by "AccordionPanel", so only the first panel on a page registers the
				// script. The external path is used only when UseExternalResource is set and the
				// path is non-empty.
				ResourceHelper.RegisterScriptBlock(typeof(AccordionPanel), Page, "AccordionPanel", "SupportedIE", UseExternalResource, Page.ResolveUrl(AccordionExternalResourcePath));
			}
			else if(ua.IndexOf("Gecko") >= 0)
			{
				//register the id for this accordion panel
				if(Collapsable)
					this.Page.RegisterArrayDeclaration("AccordionPanel_IDArray", "new AccordionPanel_NS_Object('" + this.ClientID  + "', '" + GroupName + "')");
					
				//add OnToggle function
				base.JavascriptOnToggleFunction = "AccordionPanel_NS_OnToggleBubble";
				ResourceHelper.RegisterScriptBlock(typeof(AccordionPanel), Page, "AccordionPanel", "SupportedNS", UseExternalResource, Page.ResolveUrl(AccordionExternalResourcePath));
			}
			else
			{
				// With Collapsable false, BuildJavascript emits nothing for this panel.
				Collapsable = false;
			}

			// Must run after the browser check, because it reads the Collapsable value that the
			// check may have just changed.
			BuildJavascript();
			base.OnPreRender(e);
		}


		protected override void Render(System.Web.UI.HtmlTextWriter writer)
		{
			base.Render(writer);
			writer.Write( m_javascript.ToString() );
		}


		private void BuildJavascript()
		{
			m_javascript = new StringBuilder();
			string CurrentState = "";
			bool ExpandedStyleInlined = false;
			// TableStyle can set ExpandedStyleInlined through ref. The flag and the returned
			// string are both passed to the client collapse call.
			string ExpandedStyleInlinedFlag = TableStyle(CollapsedTitleStyle, ref ExpandedStyleInlined);
			string DisplayRow = "";

			// Get the rows ID to be displayed
			if ( Collapsable )
			{
				string panelId = this.UniqueID + "_ContainerLeft";
				string buttonTopId = this.UniqueID + "_ContainerRight";
				if ( TitleStyleContainerMode == TitleStyleContainer.TitleAndButton )
				{
					// For UniqueID "Panel1" this gives
					// "Panel1_ContainerLeft;Panel1_ContainerRight". The action link is appended
					// only when both image URLs are set.
					DisplayRow = panelId + ";" + buttonTopId;
					if ( ExpandImageUrl.Length != 0 && CollapseImageUrl.Length != 0 )
						DisplayRow += ";" + this.ClientID + "_actionLink";
				}
				else
					if ( TitleStyleContainerMode == TitleStyleContainer.TitleOnly )
						DisplayRow = panelId;
				else
					if ( TitleStyleContainerMode == TitleStyleContainer.EntirePanel )
						DisplayRow = panelId;
				
				string ua = System.Web.HttpContext.Current.Request.UserAgent ?? "";
				if (ua.IndexOf("MSIE") >= 0)
				{
					CurrentState = "IE";
				}
				else if(ua.IndexOf("Gecko") >= 0)
				{
					CurrentState = "NS";
				}

				// emit panel hide on page load script
				m_javascript.Append("\n<script language=\"javascript\">\n<!--\n");

				// write the javascript that will Hide the panel on window load
				m_javascript.Append("function " + this.UniqueID.Replace(":", "_") + "_HidePanel() {\n");
				// The text variant is used if either image URL is empty; the image variant needs
				// both.
				if(CollapseImageUrl.Length == 0 || ExpandImageUrl.Length == 0)
				{
					// Colons are replaced so the names are valid script identifiers, e.g.
					// "ctl0:Panel1" yields ctl0_Panel1_HidePanel and ctl0_Panel1_Height.
					m_javascript.Append(string.Format("\tAccordionPanel_{0}_Collapse('{1}_contentRow', '{2}_actionLink', '{3}_currentState', '{4}', {5}, {6}_Height, {7}, {8}, '{9}', {10}, '{11}');\n", 
						CurrentState,							//0
						UniqueID,								//1 
						ClientID,								//2
						ClientID,								//3
						ExpandText,								//4
						AllowSliding.ToString().ToLower(),		//5
						UniqueID.Replace(":", "_"),				//6
						SlideSpeed.ToString(),					//7
						SlideLines.ToString(),					//8
						DisplayRow,								//9
						ExpandedStyleInlined.ToString().ToLower(),//10
						ExpandedStyleInlinedFlag				//11
					));
				}
				else
				{
					m_javascript.Append(string.Format("\tAccordionPanel_{0}_CollapseImage('{1}_contentRow', '{2}_actionImg', '{3}_currentState', '{4}', '{5}', {6}, {7}_Height, {8}, {9}, '{10}', {11}, '{12}');\n", 
						CurrentState,							//0
						UniqueID,								//1 
						ClientID,								//2
						ClientID,								//3
						Page.ResolveUrl(ExpandImageUrl),		//4
						ExpandText,								//5
						AllowSliding.ToString().ToLower(),		//6
						UniqueID.Replace(":", "_"),				//7
						SlideSpeed.ToString(),					//8
						SlideLines.ToString(),					//9
						DisplayRow,								//10
						ExpandedStyleInlined.ToString().ToLower(),//11
						ExpandedStyleInlinedFlag				//12
					));
				}
				// The hide function is only defined here, not called.
				m_javascript.Append("}\n");

				// end panel hide on page load script
				m_javascript.Append("// -->\n</script>");
			}
		}
	}
}
