/*
 * Renders a link or image that reorders or deletes items in one ListBox, or transfers them to a
 * second ListBox, both found by ID in the same naming container. ValidateListTransfer resolves the
 * boxes and derives a hidden-field name for each one; OnPreRender validates again and, when client
 * script is on, writes each box's items into its hidden field and registers a script array entry.
 * On postback, OnInit rebuilds the boxes from those posted fields. Without client script the link
 * posts back with the transfer type as argument. RaisePostBackEvent then dispatches to methods
 * that act on a snapshot of the selected items and raise ItemMoved, ItemCopied or ItemDeleted.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Globalization;
using System.Security.Permissions;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace pelbeDex.UI
{
    [ToolboxData("<{0}:ListTransfer runat=\"server\" />")]
    [AspNetHostingPermission(SecurityAction.LinkDemand, Level = AspNetHostingPermissionLevel.Minimal)]
    [AspNetHostingPermission(SecurityAction.InheritanceDemand, Level = AspNetHostingPermissionLevel.Minimal)]
    public class ListTransfer : WebControl, IPostBackEventHandler
    {
        #region Events

        /// <summary>
        /// Keys for the control's Events handler list; each event's add, remove and On method use
        /// the same key object, which keeps the three handler lists apart.
        /// </summary>
        private static readonly object ItemCopiedEvent   = new object();
        private static readonly object ItemMovedEvent    = new object();
        private static readonly object ItemDeletedEvent  = new object();

        public event EventHandler<ListTransferEventArgs> ItemCopied
        {
            add
            {
                Events.AddHandler(ItemCopiedEvent, value);
            }
            remove
            {
                Events.RemoveHandler(ItemCopiedEvent, value);
            }
        }

        public event EventHandler<ListTransferEventArgs> ItemMoved
        {
            add
            {
                Events.AddHandler(ItemMovedEvent, value);
            }
            remove
            {
                Events.RemoveHandler(ItemMovedEvent, value);
            }
        }

        public event EventHandler<ListTransferEventArgs> ItemDeleted
        {
            add
            {
                Events.AddHandler(ItemDeletedEvent, value);
            }
            remove
            {
                Events.RemoveHandler(ItemDeletedEvent, value);
            }
        }

        #endregion // Events

        /// <summary>
        /// The two boxes and their client and hidden-field IDs are set only by
        /// ValidateListTransfer; until it runs, the boxes are null and the IDs are empty strings.
        /// </summary>
        private ListBox transferFromBox;
        private ListBox transferToBox;
        private string transferFromBoxId        = string.Empty;
        private string hiddenFromId             = string.Empty;
        private string transferToBoxId          = string.Empty;
        private string hiddenToId               = string.Empty;

        #region Properties

        /// <summary>
        /// Reads as true when never set, because a missing view-state entry counts as enabled.
        /// </summary>
        [DefaultValue(true)]
        [Category("Behavior")]
        [Description("Gets and sets a value indicating if client scripting is enabled.")]
        public bool EnableClientScript
        {
            get
            {
                object value = ViewState["EnableClientScript"];

                return ((value == null) || (bool) value);
            }
            set
            {
                ViewState["EnableClientScript"] = value;
            }
        }

        /// <summary>
        /// Resolved with NamingContainer.FindControl in ValidateListTransfer, so the ListBox must
        /// sit in the same naming container as this control; any transfer type other than None
        /// requires it.
        /// </summary>
        [Category("Behavior")]
        [DefaultValue("")]
        [IDReferenceProperty(typeof(ListBox))]
        [Description("Gets and sets the id of the list control to transfer an item from.")]
        public string TransferFromID
        {
            get
            {
                object value = ViewState["TransferFromID"];

                if (value != null)
                {
                    return (string) value;
                }

                return string.Empty;
            }
            set
            {
                ViewState["TransferFromID"] = value;
            }
        }

        /// <summary>
        /// Needed only when TransferType is Control; it names the destination ListBox and is
        /// resolved the same way as TransferFromID.
        /// </summary>
        [Category("Behavior")]
        [DefaultValue("")]
        [IDReferenceProperty(typeof(ListBox))]
        [Description("Gets and sets the id of the list control to transfer an item to.")]
        public string TransferToID
        {
            get
            {
                object value = ViewState["TransferToID"];

                if (value != null)
                {
                    return (string) value;
                }

                return string.Empty;
            }
            set
            {
                ViewState["TransferToID"] = value;
            }
        }

        /// <summary>
        /// None skips validation and renders plain content with no link; any other value requires
        /// the source box, and Control also requires the destination box.
        /// </summary>
        [Category("Behavior")]
        [DefaultValue(ListTransferType.None)]
        [Description("Gets and sets the type of transfer type this control handles.")]
        public ListTransferType TransferType
        {
            get
            {
                object value = ViewState["TransferType"];

                if (value != null)
                {
                    return (ListTransferType) value;
                }

                return ListTransferType.None;
            }
            set
            {
                ViewState["TransferType"] = value;
            }
        }

        /// <summary>
        /// Written inside a span when ImageUrl is empty, otherwise used as the image's alt text.
        /// </summary>
        [Localizable(true)]
        [Category("Apperance")]
        [DefaultValue("")]
        [Description("Gets and sets the text of the list transfer control.")]
        public string Text
        {
            get
            {
                object value = ViewState["Text"];

                if (value != null)
                {
                    return (string) value;
                }

                return string.Empty;
            }
            set
            {
                ViewState["Text"] = value;
            }
        }

        /// <summary>
        /// When set, an img tag resolved through ResolveUrl replaces the text span.
        /// </summary>
        [UrlProperty]
        [Category("Apperance")]
        [DefaultValue("")]
        [Editor(typeof(System.Web.UI.Design.ImageUrlEditor), typeof(System.Drawing.Design.UITypeEditor))]
        [Description("Gets and sets the image of the list transfer control.")]        
        public string ImageUrl
        {
            get
            {
                object value = ViewState["ImageUrl"];

                if (value != null)
                {
                    return (string) value;
                }

                return string.Empty;
            }
            set
            {
                ViewState["ImageUrl"] = value;
            }
        }

        /// <summary>
        /// Reads as false when never set. When true, MoveItemToControl leaves items in the source
        /// box and raises ItemCopied instead of ItemMoved.
        /// </summary>
        [Category("Behavior")]
        [DefaultValue(false)]
        [Description("Gets and sets a value indicating if transferred to another control if it will make a copy on the destination.")]
        public bool MakeCopy
        {
            get
            {
                object value = ViewState["MakeCopy"];

                return ((value != null) && (bool) value);
            }
            set
            {
                ViewState["MakeCopy"] = value;
            }
        }

        /// <summary>
        /// Hidden-field name derived from the source box's ClientID plus "_values"; empty until
        /// ValidateListTransfer has run with a transfer type other than None.
        /// </summary>
        internal string HiddenFromId
        {
            get
            {
                return hiddenFromId;
            }
        }

        internal string HiddenToId
        {
            get
            {
                return hiddenToId;
            }
        }

        internal ListBox TransferFromBox
        {
            get
            {
                return transferFromBox;
            }
        }

        internal ListBox TransferToBox
        {
            get
            {
                return transferToBox;
            }
        }

        #endregion

        #region Event Handling Methods

        /// <summary>
        /// The argument comes from the postback link in Render, which is built from the integer
        /// value of TransferType. "1" moves the selection up, "2" moves it down, "3" deletes it and
        /// "4" transfers it to the second box; any other string does nothing.
        /// </summary>
        public void RaisePostBackEvent(string eventArgument)
        {
            switch (eventArgument)
            {
                case "1":
                    {
                        MoveItem(true);
                        break;
                    }
                case "2":
                    {
                        MoveItem(false);
                        break;
                    }
                case "3":
                    {
                        DeleteItem();
                        break;
                    }
                case "4":
                    {
                        MoveItemToControl();
                        break;
                    }
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Serializes every item as Text|02Value|02Selected and joins items with |01; an empty box
        /// yields an empty string. Example: items A/1 selected and B/2 not give
        /// "A|021|02True|01B|022|02False", the format that LoadItems splits apart again.
        /// </summary>
        internal static string PrepareHiddenList(ListBox listBox)
        {
            StringBuilder holder = new StringBuilder();

            foreach (ListItem item in listBox.Items)
            {
                if (holder.Length > 0)
                {
                    holder.Append("|01");
                }

                // Selected.ToString() writes "True" or "False", which bool.Parse in LoadItems
                // accepts.
                holder.AppendFormat(CultureInfo.InvariantCulture, "{0}|02{1}|02{2}", item.Text, item.Value, item.Selected.ToString());
            }

            return holder.ToString();
        }

        /// <summary>
        /// Builds one JavaScript constructor call for the page array. The client ID, hidden-field
        /// IDs and box IDs are single-quoted strings, and the transfer type and copy flag are
        /// passed unquoted through Util.PrepareOutputValue. It depends on the fields set by
        /// ValidateListTransfer.
        /// </summary>
        internal string BuildListTransferJavascriptArrayItem()
        {
            return string.Format(CultureInfo.InvariantCulture, "new ListTransfer_Item('{0}', '{1}', '{2}', '{3}', '{4}', {5}, {6})",
                                 ClientID, hiddenFromId, hiddenToId, transferFromBoxId, transferToBoxId, Util.PrepareOutputValue(((int)TransferType)), 
                                 Util.PrepareOutputValue(MakeCopy));
        }

        /// <summary>
        /// Both scripts are embedded resources of this assembly, registered under the ListTransfer
        /// type.
        /// </summary>
        internal virtual void RegisterScriptIncludes()
        {
            Page.ClientScript.RegisterClientScriptResource(typeof(ListTransfer), "pelbeDex.UI.Javascript.Common.js");
            Page.ClientScript.RegisterClientScriptResource(typeof(ListTransfer), "pelbeDex.UI.Javascript.ListTransfer.Common.js");
        }

        internal virtual void RegisterControlScripts()
        {
            // Each instance appends its own entry to the shared pelbeDex_ListTransfer_Items array,
            // so several controls on one page each get one entry.
            Page.ClientScript.RegisterArrayDeclaration("pelbeDex_ListTransfer_Items", BuildListTransferJavascriptArrayItem());

            // A hidden field is written only for a box that validation actually resolved; for
            // example, no destination field is written unless the transfer type is Control.
            if (!string.IsNullOrEmpty(hiddenFromId))
			{
				Page.ClientScript.RegisterHiddenField(hiddenFromId, PrepareHiddenList(transferFromBox));
			}

			if (!string.IsNullOrEmpty(hiddenToId))
			{
				Page.ClientScript.RegisterHiddenField(hiddenToId, PrepareHiddenList(transferToBox));
			}
		
            // The initializer is registered once per page under a fixed key, even when several
            // ListTransfer controls are present.
            if (!Page.ClientScript.IsStartupScriptRegistered(typeof(ListTransfer), "pelbeDex_ListTransfer"))
			{
				Page.ClientScript.RegisterStartupScript(typeof(ListTransfer), "pelbeDex_ListTransfer", "ListTransfer_Initialize();", true);
			}
        }

        /// <summary>
        /// On postback the boxes are found and rebuilt during Init, from the hidden fields the
        /// client script maintained, so later page stages see the lists as the user left them.
        /// </summary>
        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);

			if (Page.IsPostBack)
			{
                // Validation must come first, because it assigns transferFromBox, transferToBox
                // and the hidden IDs that LoadItems needs; it throws if a required ID does not
                // resolve to a ListBox.
                ValidateListTransfer();

				// LoadItems ignores a null box, so the destination call does nothing unless the
				// transfer type is Control.
				LoadItems(transferFromBox, hiddenFromId);
				LoadItems(transferToBox, hiddenToId);
			}
        }

        /// <summary>
        /// Validation repeats here because on a first request OnInit did not run it, and the fields
        /// used by Render and the script registration are empty until it does.
        /// </summary>
        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);

            // validate
            ValidateListTransfer();

            // with client script the hidden fields carry the lists, so disable view state on the boxes to save on page size
            if ((transferFromBox != null) && (EnableClientScript))
            {
                transferFromBox.EnableViewState = false;
            }

            if ((transferToBox != null) && (EnableClientScript))
            {
                transferToBox.EnableViewState = false;
            }

            // register scripts with this controls instance
            if (EnableClientScript)
            {
                // we dont support event validation with this
                if ((Page.EnableEventValidation) && (TransferType == ListTransferType.Control))
                {
                    // Thrown only when client script is on and items are transferred between
                    // boxes; moves and deletes within one box are not blocked by event validation.
                    throw new ArgumentException("Event validation is enabled. To continue using Client Script to transfer list items, please disable it. Use <pages enableEventValidation=\"false\"/> in the configuration or <%@ Page EnableEventValidation=\"false\" %> in the page.");
                }

                // Script includes and the per-control registrations happen only in client script
                // mode; in postback mode the boxes keep their view state and no hidden fields are
                // written.
                RegisterScriptIncludes();
                RegisterControlScripts();
            }
        }

        /// <summary>
        /// When TransferType is None, output is only the text span or image, with no anchor and no
        /// id attribute.
        /// </summary>
        protected override void Render(HtmlTextWriter writer)
        {
            // add necessary attributes
            if ((ControlStyleCreated) && (!ControlStyle.IsEmpty))
            {
                // A CSS class, when set, takes precedence, and no inline style is written;
                // otherwise the other style settings are emitted as a style attribute.
                if (!string.IsNullOrEmpty(ControlStyle.CssClass))
                {
                    writer.AddAttribute(HtmlTextWriterAttribute.Class, ControlStyle.CssClass);
                }
                else
                {
                    CssStyleCollection styleAttributes = ControlStyle.GetStyleAttributes(this);
                    writer.AddAttribute(HtmlTextWriterAttribute.Style, styleAttributes.Value);
				}
            }

            if (TransferType != ListTransferType.None)
            {
                // In client script mode the anchor carries the ClientID, so the client lookup
                // ListTransfer_Find can locate this instance; clicking calls its Move function
                // instead of posting back.
                if (EnableClientScript)
                {
                    // the control should be unique since its contained in one a list
                    writer.AddAttribute(HtmlTextWriterAttribute.Id, ClientID);
                    writer.AddAttribute(HtmlTextWriterAttribute.Href, "javascript:void(0);");

                    // When disabled, the anchor is still rendered with its id and the void href,
                    // but without an onclick handler.
                    if (Enabled)
                    {
                        writer.AddAttribute("onclick", string.Format(CultureInfo.InvariantCulture, "ListTransfer_Find('{0}').Move();", ClientID));
                    }
                }
                else if (Enabled)
                {
                    // The postback argument is the transfer type's integer value, which
                    // RaisePostBackEvent maps to an action. When disabled, the anchor gets no href
                    // at all.
                    writer.AddAttribute(HtmlTextWriterAttribute.Href, Page.ClientScript.GetPostBackClientHyperlink(this, Util.PrepareOutputValue(((int)TransferType))));
                }

                // write begin tag
                writer.RenderBeginTag(HtmlTextWriterTag.A);
            }

            // write the text or the image
            if (string.IsNullOrEmpty(ImageUrl))
            {
                // Text is written into the span as it stands.
                writer.RenderBeginTag(HtmlTextWriterTag.Span);
                writer.Write(Text);
                writer.RenderEndTag();
            }
            else
            {
                // The image uses Text as its alt value and a zero border.
                writer.AddAttribute(HtmlTextWriterAttribute.Alt, Text);
                writer.AddAttribute(HtmlTextWriterAttribute.Src, ResolveUrl(ImageUrl));
                writer.AddAttribute(HtmlTextWriterAttribute.Border, "0");

                writer.RenderBeginTag(HtmlTextWriterTag.Img);
                writer.RenderEndTag();
            }

            // Closes the anchor opened above; both checks must use the same condition, or the tags
            // will not balance.
            if (TransferType != ListTransferType.None)
            {
                // write ending href tag
                writer.RenderEndTag();
            }
        }

        /// <summary>
        /// Looks up the handler stored under this event's key and invokes it only when at least one
        /// handler has been added.
        /// </summary>
        protected void OnItemCopied(ListTransferEventArgs args)
        {
            if (Events != null)
            {
                EventHandler<ListTransferEventArgs> eh = (EventHandler<ListTransferEventArgs>)Events[ItemCopiedEvent];

                if (eh != null)
                {
                    eh(this, args);
                }
            }
        }

        protected void OnItemMoved(ListTransferEventArgs args)
        {
            if (Events != null)
            {
                EventHandler<ListTransferEventArgs> eh = (EventHandler<ListTransferEventArgs>)Events[ItemMovedEvent];

                if (eh != null)
                {
                    eh(this, args);
                }
            }
        }

        protected void OnItemDeleted(ListTransferEventArgs args)
        {
            if (Events != null)
            {
                EventHandler<ListTransferEventArgs> eh = (EventHandler<ListTransferEventArgs>)Events[ItemDeletedEvent];

                if (eh != null)
                {
                    eh(this, args);
                }
            }
        }

        /// <summary>
        /// The source box is required for every transfer type except None, and the destination box
        /// only for Control. A missing or unresolvable ID throws ArgumentNullException named
        /// TransferFrom or TransferTo.
        /// </summary>
        private void ValidateListTransfer()
        {
            if (TransferType != ListTransferType.None)
            {
                // validate the required list control to look for on THIS page
                if (string.IsNullOrEmpty(TransferFromID))
                {
                    throw new ArgumentNullException("TransferFrom", @"Please supply a valid control ID for the TransferFrom property.");
                }

                // The as cast turns a control with this ID that is not a ListBox into null, which
                // then throws like a missing ID.
                transferFromBox = NamingContainer.FindControl(TransferFromID) as ListBox;

                if (transferFromBox == null)
                {
                    throw new ArgumentNullException("TransferFrom", @"Please supply a valid control ID for the TransferFrom property.");
                }

                transferFromBoxId = transferFromBox.ClientID;
                // The hidden-field name is the box's ClientID plus "_values"; for example, a box
                // with ClientID ctl00_Left uses ctl00_Left_values.
                hiddenFromId = transferFromBoxId + "_values";
            }

            // Only the Control transfer type needs a destination, so for other types transferToBox
            // stays null and hiddenToId stays empty.
            if (TransferType == ListTransferType.Control)
            {
                // validate 2nd required list control to look for on THIS page
                if (string.IsNullOrEmpty(TransferToID))
                {
                    throw new ArgumentNullException("TransferTo", @"Please supply a valid control ID for the TransferTo property.");
                }

                transferToBox = NamingContainer.FindControl(TransferToID) as ListBox;

                if (transferToBox == null)
                {
                    throw new ArgumentNullException("TransferTo", @"Please supply a valid control ID for the TransferTo property.");
                }

                transferToBoxId = transferToBox.ClientID;
                hiddenToId = transferToBoxId + "_values";
            }
        }

        /// <summary>
        /// The Context.Items key, formed from the box's ClientID plus "_ListTransfer", marks a box
        /// as rebuilt for this request. When several ListTransfer controls share a box, only the
        /// first one reloads it, and the later ones do not clear the items again. The box is
        /// cleared only when its hidden field was posted.
        /// </summary>
        private void LoadItems(ListBox listBox, string hiddenId)
        {
            // make sure the list box isnt null and that it hasnt been loaded already
            if ((listBox != null) && (!Context.Items.Contains(listBox.ClientID + "_ListTransfer")))
            {
                // should have been submitted 
                if (Page.Request.Form[hiddenId] != null)
                {
                    // clear the items and add them back to the list box
                    listBox.Items.Clear();
                    // An empty posted value leaves the box cleared with no items, since empty
                    // segments are skipped below.
                    string hiddenValue = Page.Request.Form[hiddenId];

                    // add them back to the list
                    string[] listItemArray = hiddenValue.Split(new string[] { "|01" }, StringSplitOptions.None);

                    // Each non-empty segment must hold three |02-separated fields with a True or
                    // False flag; a segment with fewer fields, or another flag, makes the indexing
                    // or bool.Parse throw.
                    foreach (string listItem in listItemArray)
                    {
                        if (!string.IsNullOrEmpty(listItem))
                        {
                            // add them to the control
                            string[] valuesArray = listItem.Split(new string[] { "|02" }, StringSplitOptions.None);

                            // The posted text and value become a new ListItem, which carries only
                            // text, value and selection.
                            ListItem newItem = new ListItem(valuesArray[0], valuesArray[1]);
                            newItem.Selected = bool.Parse(valuesArray[2]);

                            listBox.Items.Add(newItem);
                        }
                    }

                    // The marker is added only after a successful rebuild, so a box whose field
                    // was not posted can still be loaded by another ListTransfer control in the
                    // same request.
                    Context.Items.Add(listBox.ClientID + "_ListTransfer", string.Empty);
                }
            }
        }

        /// <summary>
        /// Each step swaps one selected item with its neighbour by rebuilding the whole item list,
        /// using indexes captured before any change. The moved item is replaced by a selected copy,
        /// and ItemMoved fires before the box is refilled.
        /// </summary>
        private void MoveItem(bool moveUp)
        {
            List<ListItem> tempItems = new List<ListItem>();
            List<TransferListItem> selectedItems = GetSelectedItems();

            if (selectedItems.Count > 0)
            {
                // check movement up or movement down
                if (!moveUp)
                {
                    // work backwards because the items might be contiguous
                    for (int i = (selectedItems.Count - 1); i >= 0; i--)
                    {
                        // Going from the last selected item to the first keeps contiguous
                        // selections together. Example: for [A,B,C,D] with B and C selected,
                        // moving down first gives [A,B,D,C], then [A,D,B,C], and B's captured
                        // index 1 is still valid when its turn comes.
                        TransferListItem transferListItem = selectedItems[i];

                        // can we move it at all?
                        if (transferListItem.Index < (transferFromBox.Items.Count - 1))
                        {
                            // The rebuilt list is the items before the selected one, then the item
                            // that followed it, then a selected copy of the moved item, then the
                            // rest from index plus two.
                            for (int j = 0; j < transferListItem.Index; j++)
                            {
                                tempItems.Add(transferFromBox.Items[j]);
                            }

                            // add the next item back in
                            tempItems.Add(transferFromBox.Items[(transferListItem.Index + 1)]);

                            // add the selected item
                            ListItem newItem = new ListItem(transferListItem.Text, transferListItem.Value);
                            // Unmoved items are the box's original ListItem objects, so they keep
                            // their own selection state.
                            newItem.Selected = true;
                            tempItems.Add(newItem);

                            // add the remaining back
                            for (int j = transferListItem.Index + 2; j < transferFromBox.Items.Count; j++)
                            {
                                // The items after the swapped pair keep their order.
                                tempItems.Add(transferFromBox.Items[j]);
                            }

                            // fire event
                            OnItemMoved(new ListTransferEventArgs(newItem, transferFromBox, null));

                            // clear and add back to original control
                            transferFromBox.Items.Clear();
                            // Clear and AddRange replace the box's contents in one pass; tempItems
                            // is emptied so the next selected item starts from a fresh list.
                            transferFromBox.Items.AddRange(tempItems.ToArray());

                            tempItems.Clear();
                        }
                        else
                        {
                            // If the lowest selected item is already last, nothing moves, because
                            // the loop stops before it reaches any earlier selection.
                            break;
                        }
                    }
                }
                else
                {
                    // move items up
                    for (int i = 0; i < selectedItems.Count; i++)
                    {
                        // Moving up goes from the first selected item onward for the same reason.
                        // Example: for [A,B,C] with B and C selected, the result is [B,A,C], then
                        // [B,C,A].
                        TransferListItem transferListItem = selectedItems[i];

                        // can we move it at all?
                        if (transferListItem.Index > 0)
                        {
                            // The rebuilt list is the items before the previous item, then a
                            // selected copy of the moved item, then the previous item, then the
                            // rest from index plus one.
                            for (int j = 0; j < (transferListItem.Index - 1); j++)
                            {
                                tempItems.Add(transferFromBox.Items[j]);
                            }

                            // add the item in which was selected
                            ListItem newItem = new ListItem(transferListItem.Text, transferListItem.Value);
                            newItem.Selected = true;
                            tempItems.Add(newItem);

                            // add the last item back in
                            tempItems.Add(transferFromBox.Items[(transferListItem.Index - 1)]);

                            // add remaining back in
                            for (int j = transferListItem.Index + 1; j < transferFromBox.Items.Count; j++)
                            {
                                // The items after the moved one keep their order.
                                tempItems.Add(transferFromBox.Items[j]);
                            }

                            // fire event
                            OnItemMoved(new ListTransferEventArgs(newItem, transferFromBox, null));

                            // clear and add back to original control
                            transferFromBox.Items.Clear();
                            // Clear and AddRange replace the box's contents with the rebuilt list,
                            // and tempItems is emptied before the next selected item.
                            transferFromBox.Items.AddRange(tempItems.ToArray());

                            tempItems.Clear();
                        }
                        else
                        {
                            // A selected item already at index 0 stops the whole loop, so no later
                            // selection moves either.
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Items are appended to the end of the destination in source order; each one is matched in
        /// both boxes by value.
        /// </summary>
        private void MoveItemToControl()
        {
            List<TransferListItem> selectedItems = GetSelectedItems();

            if (selectedItems.Count > 0)
            {
                // Clears the destination's existing selection, so only items added by this
                // transfer end up selected.
                transferToBox.SelectedIndex = -1;

                // remove from original control and insert at the end of the 2nd control
                foreach (TransferListItem transferListItem in selectedItems)
                {
                    ListItem newItem = new ListItem(transferListItem.Text, transferListItem.Value);
                    newItem.Selected = true;

                    // In move mode the first source item with the same value is removed. The
                    // removal happens whether or not the destination accepts the item, and
                    // ItemMoved still fires.
                    if (!this.MakeCopy)
                    {
                        transferFromBox.Items.Remove(transferFromBox.Items.FindByValue(newItem.Value));
                    }

                    // check if new item exists in the destination already, if it does dont add it
                    if (transferToBox.Items.FindByValue(newItem.Value) == null)
                    {
                        // An item is added only when no destination item has the same value, and
                        // ItemCopied fires only for items actually added.
                        transferToBox.Items.Add(newItem);

                        if (this.MakeCopy)
                        {
                            OnItemCopied(new ListTransferEventArgs(newItem, transferFromBox, transferToBox));
                        }
                    }

                    if (!this.MakeCopy)
                    {
                        OnItemMoved(new ListTransferEventArgs(newItem, transferFromBox, transferToBox));
                    }
                }
            }
        }

        /// <summary>
        /// Each selected item is removed by value, so with duplicate values the first match goes.
        /// ItemDeleted receives a copy holding only the text and value.
        /// </summary>
        private void DeleteItem()
        {
            List<TransferListItem> selectedItems = GetSelectedItems();

            if (selectedItems.Count > 0)
            {
                foreach (TransferListItem transferListItem in selectedItems)
                {
                    ListItem deletedItem = new ListItem(transferListItem.Text, transferListItem.Value);

                    transferFromBox.Items.Remove(transferFromBox.Items.FindByValue(transferListItem.Value));
                    OnItemDeleted(new ListTransferEventArgs(deletedItem, transferFromBox, null));
                }
            }
        }

        /// <summary>
        /// Returns a snapshot of index, text and value for each selected source item, in ascending
        /// index order; MoveItem relies on that order. The list is empty when nothing is selected.
        /// </summary>
        private List<TransferListItem> GetSelectedItems()
        {
            List<TransferListItem> items = new List<TransferListItem>();

            int selectedIndex = transferFromBox.SelectedIndex;

            if (selectedIndex >= 0)
            {
                // In multiple-selection mode every selected item is collected; in single mode only
                // SelectedIndex is used.
                if (transferFromBox.SelectionMode == ListSelectionMode.Multiple)
                {
                    for (int i = 0; i < transferFromBox.Items.Count; i++)
                    {
                        ListItem item = transferFromBox.Items[i];

                        if (item.Selected)
                        {
                            items.Add(new TransferListItem(i, item.Text, item.Value));
                        }
                    }
                }
                else
                {
                    items.Add(new TransferListItem(selectedIndex, transferFromBox.SelectedItem.Text, transferFromBox.SelectedItem.Value));
                }
            }

            return items;
		}

		#endregion
	}
}
