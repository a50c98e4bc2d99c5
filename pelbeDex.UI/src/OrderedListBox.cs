/*
 * Renders a list box inside a one-row table, beside a column of up, down, move-to-other-list, edit
 * and delete controls, and keeps the items in a wrapped MultiTextListBox that most properties
 * forward to. EnsureChildCreation creates the child instances lazily, so properties can be set
 * before CreateChildControls places them in the table; OnPreRender then picks which link, image,
 * hyperlink or button variant of each action is visible. With client script on, reordering and
 * moving happen in the browser and the result comes back through two hidden fields, which
 * LoadItems parses during OnLoad. Otherwise each action posts back, and MoveItem,
 * MoveItemToControl, EditItem or DeleteItem changes the items on the server and raises the
 * matching event. OnPreRender rejects visible move-to targets that are not OrderedListBox
 * instances in the same naming container.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Collections;
 

namespace pelbeDex.UI
{	
	/// <summary>
	/// Summary description for OrderedListBox.
	/// </summary>
	[DefaultEvent("ItemMoved"),
	DefaultProperty("Items"),
	ToolboxData("<{0}:OrderedListBox runat=server></{0}:OrderedListBox>"),Designer(typeof(pelbeDex.UI.Design.OrderedListBoxDesigner)),ParseChildren(true, "Items"),PersistChildren(false)]
	public class OrderedListBox : WebControl, INamingContainer, IPostBackEventHandler
	{

		#region ItemCopied

		/// <summary>
		/// Static key objects identify each event's delegate in the control's shared Events list,
		/// so a control with no subscribers stores nothing for that event; the add and remove
		/// accessors below combine or strip handlers under the key.
		/// </summary>
		private static readonly object ItemCopiedEvent = new object(); 

		/// <summary>
		///Occurs when an item is copied 
		/// </summary>
		public event OrderedListBoxEventHandler ItemCopied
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


		/// <summary>
		/// Triggers the ItemCopied event 
		/// </summary>
        public virtual void OnItemCopied(OrderedListBoxEventArgs e)
		{
			if(Events != null)
			{
				// Events[key] returns the combined delegate of every subscriber, or null when none
				// is attached, so the handler is invoked only when someone subscribed; the other
				// raisers below follow the same pattern.
				OrderedListBoxEventHandler handler = (OrderedListBoxEventHandler)Events[ItemCopiedEvent];
				if(handler != null) handler(this, e);
			}
		}
		#endregion

		#region ItemMoved

		/// <summary>
		/// Raised by MoveItem for each item shifted up or down, by MoveItemToControl for each item
		/// moved (not copied) into another list, and by LoadItems for items that came back from the
		/// client new or at a new position.
		/// </summary>
		private static readonly object ItemMovedEvent = new object(); 

		/// <summary>
		///Occurs when an item is moved 
		/// </summary>
		public event OrderedListBoxEventHandler ItemMoved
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


		/// <summary>
		/// Triggers the ItemMoved event 
		/// </summary>
		public virtual void OnItemMoved(OrderedListBoxEventArgs e)
		{
			if(Events != null)
			{
				OrderedListBoxEventHandler handler = (OrderedListBoxEventHandler)Events[ItemMovedEvent];
				if(handler != null) handler(this, e);
			}
		}
		#endregion
		#region ItemEdited

		/// <summary>
		/// Raised by EditItem for the first selected item only; the control changes nothing itself
		/// and leaves the edit to the handler.
		/// </summary>
		private static readonly object ItemEditedEvent = new object(); 

		/// <summary>
		///Occurs when an item is edited 
		/// </summary>
		public event OrderedListBoxEventHandler ItemEdited
		{
			add 
			{
				Events.AddHandler(ItemEditedEvent, value);				
			}
			remove 
			{
				Events.RemoveHandler(ItemEditedEvent, value);				
			}
		}


		/// <summary>
		/// Triggers the ItemEdited event 
		/// </summary>
		public virtual void OnItemEdited(OrderedListBoxEventArgs e)
		{
			if(Events != null)
			{
				OrderedListBoxEventHandler handler = (OrderedListBoxEventHandler)Events[ItemEditedEvent];
				if(handler != null) handler(this, e);
			}
		}
		#endregion
		#region ItemDeleted

		/// <summary>
		/// Raised by DeleteItem once per removed item, after that item has left the list; the
		/// argument carries a fresh ListItem with the removed text and value.
		/// </summary>
		private static readonly object ItemDeletedEvent = new object(); 

		/// <summary>
		///Occurs when a Item is Deleted 
		/// </summary>
		public event OrderedListBoxEventHandler ItemDeleted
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


		/// <summary>
		/// Triggers the ItemDeleted event 
		/// </summary>
		public virtual void OnItemDeleted(OrderedListBoxEventArgs e)
		{
			if(Events != null)
			{
				OrderedListBoxEventHandler handler = (OrderedListBoxEventHandler)Events[ItemDeletedEvent];
				if(handler != null) handler(this, e);
			}
		}
		#endregion
		#region SelectedIndexChanged

		/// <summary>
		/// Forwarded from the inner list's own SelectedIndexChanged through ListBox_IndexChanged,
		/// so subscribers see this control as the sender.
		/// </summary>
		private static readonly object SelectedIndexChangedEvent = new object(); 

		/// <summary>
		///Occurs when a selected item is changed 
		/// </summary>
		public event System.EventHandler SelectedIndexChanged
		{
			add 
			{
				Events.AddHandler(SelectedIndexChangedEvent, value);				
			}
			remove 
			{
				Events.RemoveHandler(SelectedIndexChangedEvent, value);				
			}
		}


		/// <summary>
		/// Triggers the SelectedIndexChanged event 
		/// </summary>
		public virtual void OnSelectedIndexChanged(System.EventArgs e)
		{
			if(Events != null)
			{
				System.EventHandler handler = (System.EventHandler)Events[SelectedIndexChangedEvent];
				if(handler != null) handler(this, e);
			}
		}
		#endregion


		/// <summary>
		/// The wrapped list that owns the items and the selection; the data, selection, rows,
		/// border and colour properties below read and write it rather than this table.
		/// </summary>
		private MultiTextListBox m_box;
		/// <summary>
		/// Each action has several alternative renderings (link button, image button, plain button,
		/// and for up and down also a client-side hyperlink); all of them sit in the tree and
		/// OnPreRender shows at most one per action.
		/// </summary>
		private LinkButton m_linkUp;
		private LinkButton m_linkDown;		
		private LinkButton m_linkEdit;
		private LinkButton m_linkDelete;
		private ImageButton m_imgUp;
		private ImageButton m_imgDown;				
		private ImageButton m_imgEdit;
		private ImageButton m_imgDelete;
		/// <summary>
		/// Hyperlinks whose URL calls the client-side move functions directly; they are visible
		/// only with EnableClientScript on and DisplayAsButtons off.
		/// </summary>
		private HyperLink m_hlUp;
		private HyperLink m_hlDown;
		/// <summary>
		/// Images placed inside the client-side hyperlinks when both UpImageUrl and DownImageUrl
		/// are set.
		/// </summary>
		private System.Web.UI.WebControls.Image m_iUp;
		private System.Web.UI.WebControls.Image m_iDown;
		private Button m_btnUp;
		private Button m_btnDown;
		private Button m_btnEdit;
		private Button m_btnDelete;
		/// <summary>
		/// The single table row: one cell for the list and its hidden fields, one for the action
		/// controls, ordered by LinkAlignment.
		/// </summary>
		private TableRow m_tr;
		private TableCell m_boxCell;
		private TableCell m_linkCell;
		/// <summary>
		/// Receives the move-to links or buttons built in OnPreRender, between the down control and
		/// the edit control.
		/// </summary>
		private PlaceHolder m_controlPH;
		/// <summary>
		/// Created on first access to MoveToControls, and saved to view state only when it holds
		/// entries.
		/// </summary>
		private MoveToControlCollection m_moveToControls;
		/// <summary>
		/// Line breaks between the up, down, edit and delete groups; OnPreRender hides each one
		/// unless something is displayed before it and the group after it is displayed.
		/// </summary>
		private LiteralControl m_litBr1;
		private LiteralControl m_litBr2;
		private LiteralControl m_litBr3;
		/// <summary>
		/// Style merged in OnPreRender onto the link, hyperlink and button controls, including the
		/// move-to ones; persisted in the third view state slot.
		/// </summary>
		private System.Web.UI.WebControls.Style m_linkStyle;
		/// <summary>
		/// Hidden field with the ID Values, whose posted text is the whole item list serialized by
		/// client script; LoadItems splits it back into items.
		/// </summary>
		private HtmlInputHidden m_hidden;
		/// <summary>
		/// Hidden flag with the ID Load, rendered as false; LoadItems rebuilds the list only when
		/// the posted value parses to true.
		/// </summary>
		private HtmlInputHidden m_hiddenLoad;
		/// <summary>
		/// Guards EnsureChildCreation, so the child instances are made once per control instance.
		/// </summary>
		private bool m_controlsCreated = false;

		/// <summary>
		/// Separators inside the Values field: the first sits between items, the second between an
		/// item's text, value and selected flag. LoadItems turns each into a char with
		/// Convert.ToChar, so each must stay exactly one character long.
		/// </summary>
		private const string ITEM_SEPARATOR = "\x0001";
		private const string ITEM_PROPERTY_SEPARATOR = "\x0002";

		/// <summary>
		/// Constructor for the OrderedListBox
		/// </summary>
		public OrderedListBox():base(System.Web.UI.HtmlTextWriterTag.Table)
		{
		}
		
		#region Overrides
		/// <summary>
		/// Every data property calls EnsureChildCreation and then forwards to the inner list, so
		/// values set from markup or code before the children join the tree stay on the list that
		/// later binds them.
		/// </summary>
		[Bindable(true), 
		DescriptionAttribute("The table used for binding when a DataSet is used as a data source."), 
		DefaultValue(""), 
		Category("Data")]
		public virtual string DataMember 
		{
			get
			{				
				EnsureChildCreation();
				return m_box.DataMember;				
			}
			set
			{
				EnsureChildCreation();
				m_box.DataMember = value;
			}
		}

		/// <summary>
		/// Hidden from designer serialization, so only code can supply it; DataBind below binds the
		/// inner list against it.
		/// </summary>
		[Bindable(true), 
		DescriptionAttribute("The data source used to populate the list with items."), 
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), 
		Category("Data")]
		public virtual object DataSource 
		{  
			get
			{
				EnsureChildCreation();
				return m_box.DataSource;				
			}
			set
			{
				EnsureChildCreation();
				m_box.DataSource = value;
			}
		}

		[Bindable(true), 
		DescriptionAttribute("The field in the data source that provides the text of the items."), 
		DefaultValue(""), 
		Category("Data")]
		public virtual string DataTextField 
		{ 
			get
			{
				EnsureChildCreation();
				return m_box.DataTextField;				
			}
			set
			{
				EnsureChildCreation();
				m_box.DataTextField = value;
			}
		}


		[Bindable(false),		
		DefaultValue(""), 
		Description("Gets and sets a comma delimited list of fields you wish to use with conjunction " +
		"with the DataTextFormatString."), 
		Category("Data")]
		public virtual string DataTextFields 
		{ 
			get
			{
				EnsureChildCreation();
				return m_box.DataTextFields;				
			}
			set
			{
				EnsureChildCreation();
				m_box.DataTextFields = value;
			}
		}
		[Bindable(false),
		DefaultValue(""), 
		Description("Gets and sets the text formatting string applied to the text."), 
		Category("Data")]
		
		public virtual string DataTextFormatString 
		{
			get
			{
				EnsureChildCreation();
				return m_box.DataTextFormatString;				
			}
			set
			{
				EnsureChildCreation();
				m_box.DataTextFormatString = value;
			}
		}

		[Bindable(true), 
		DescriptionAttribute("The field in the data source that provides the item value."), 
		DefaultValue(""), 
		Category("Data")]

		public virtual string DataValueField		
		{ 
			get
			{
				EnsureChildCreation();
				return m_box.DataValueField;				
			}
			set
			{
				EnsureChildCreation();
				m_box.DataValueField = value;
			}
		}

		/// <summary>
		/// There is no setter: items parsed from markup through ParseChildren(true, "Items") and
		/// items added from code both go into the inner list's collection returned here.
		/// </summary>
		[Bindable(true), 
		DescriptionAttribute("The collection of items in the list."), 
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content),		
		Category("Data"),		
		NotifyParentProperty(true),
		PersistenceMode(PersistenceMode.InnerDefaultProperty),
		MergableProperty(false)]		
		 

		public virtual ListItemCollection Items 
		{
			get
			{
				EnsureChildCreation();
				return m_box.Items;				
			}
		}
		#endregion
		#region Appearance
				
		[Bindable(false), 
		DescriptionAttribute("The number of visible rows to display"), 
		Category("Appearance")]
		public virtual int Rows 
		{
			get
			{
				EnsureChildCreation();
				return m_box.Rows;
			}
			set
			{
				EnsureChildCreation();
				m_box.Rows = value;
			}


		}

		/// <summary>
		/// Forwarded to the inner list; OnPreRender copies the value onto the inner list again
		/// before rendering.
		/// </summary>
		[Bindable(false), 
		DefaultValue(false), 
		Category("Behavior"), 
		Description("Automatically post back to the server when an item is selected.")]
		public virtual bool AutoPostBack
		{
			get
			{
				EnsureChildCreation();
				return m_box.AutoPostBack;
			}
			set
			{
				EnsureChildCreation();
				m_box.AutoPostBack = value;				
			}
		}


		/// <summary>
		/// MoveItem, MoveItemToControl and DeleteItem only test this for a negative value; in
		/// multiple mode they scan Items for every Selected item instead.
		/// </summary>
		[Browsable(false),Bindable(false)]
		public virtual int SelectedIndex 
		{
			get
			{
				EnsureChildCreation();
				return m_box.SelectedIndex;
			}
			set
			{
				EnsureChildCreation();
				m_box.SelectedIndex = value;
			}
		}

		[Browsable(false),
		Bindable(false)]
		public virtual ListItem SelectedItem 
		{
			get
			{
				EnsureChildCreation();
				return m_box.SelectedItem;
			}
		}

		[Bindable(false)]
		[Category("Appearance")]
		public virtual ListSelectionMode SelectionMode 
		{
			get
			{
				EnsureChildCreation();
				return m_box.SelectionMode;
			}
			set
			{
				EnsureChildCreation();
				m_box.SelectionMode = value;
			}
		}

		/// <summary>
		/// The border and background overrides are stored on the inner list, not in this control's
		/// own style, so they style the list box rather than the surrounding table.
		/// </summary>
		[Bindable(false)]
		[Category("Appearance")]
		public override System.Drawing.Color BorderColor 
		{
			get
			{
				EnsureChildCreation();
				return m_box.BorderColor;
			}
			set
			{
				EnsureChildCreation();
				m_box.BorderColor = value;
			}
		}
		[Bindable(false)]
		[Category("Appearance")]
		public override BorderStyle BorderStyle 
		{
            get
			{
				EnsureChildCreation();
				return m_box.BorderStyle;
			}
			set
			{
				EnsureChildCreation();
				m_box.BorderStyle = value;
			}
		}

		[Bindable(false)]
        [Category("Appearance")]
		public override Unit BorderWidth 
		{
			get
			{
				EnsureChildCreation();
				return m_box.BorderWidth;
			}
			set
			{
				EnsureChildCreation();
				m_box.BorderWidth = value;
			}
		}

		[Bindable(false)]
		[Category("Appearance")]
		public override System.Drawing.Color BackColor 
		{
			get
			{
				EnsureChildCreation();
				return m_box.BackColor;
			}
			set
			{
				EnsureChildCreation();
				m_box.BackColor = value;
			}
		}



				
		/// <summary>
		/// Gets or sets the Up images text for the link
		/// </summary>
		/// <remarks>
		/// This property is useful in creating more cultural friendly controls
		/// when text is used as a link.</remarks>
		[Bindable(false), 
		Category("Appearance"), 
		DescriptionAttribute("The text displayed for the upward movement link.")]
		public virtual string UpText 
		{
			// The text properties fall back to a fixed English label until a value is stored in
			// view state; OnPreRender uses the value for the link text, the tooltip and the button
			// text.
			get
			{
				if(ViewState["UpText"] != null)
				{
					return (string)ViewState["UpText"];
				}
				else
				{		
					return "Move Up";
				}
			}
			set
			{
				ViewState["UpText"] = value;
			}

		}
		/// <summary>
		/// Gets or sets the Down images text for the link
		/// </summary>
		/// <remarks>
		/// This property is useful in creating more cultural friendly controls
		/// when text is used as a link.</remarks>
		[Bindable(false), 
		Category("Appearance"), 
		DescriptionAttribute("The text displayed for the downward movement link.")]
		public virtual string DownText
		{
			get
			{
				if(ViewState["DownText"] != null)
				{
					return (string)ViewState["DownText"];
				}				
				else
				{		
					return "Move Down";
				}
			}
			set
			{
				ViewState["DownText"] = value;
			}

		}
		/// <summary>
		/// Gets or sets the Edit images text for the link
		/// </summary>
		/// <remarks>
		/// This property is useful in creating more cultural friendly controls
		/// when text is used as a link.</remarks>
		[Bindable(false),
		DefaultValue("Edit"), 
		Category("Appearance"), 
		Description("The text displayed for the editing link")]
		public virtual string EditText
		{
			get
			{
				if(ViewState["EditText"] != null)
				{
					return (string)ViewState["EditText"];
				}				
				else
				{		
					return "Edit";
				}
			}
			set
			{
				ViewState["EditText"] = value;
			}
		}
		
		/// <summary>
		/// Gets or sets the Delete images text for the link
		/// </summary>
		/// <remarks>
		/// This property is useful in creating more cultural friendly controls
		/// when text is used as a link.</remarks>
		[Bindable(false),
		DefaultValue("Delete"), 
		Category("Appearance"), 
		Description("The text displayed for the deleting link")]
		public virtual string DeleteText
		{
			get
			{
				if(ViewState["DeleteText"] != null)
				{
					return (string)ViewState["DeleteText"];
				}				
				else
				{		
					return "Delete";
				}
			}
			set
			{
				ViewState["DeleteText"] = value;
			}
		}		
		
		/// <summary>
		/// For up and down, image variants are used only when both URLs are non-empty; an empty
		/// URL, the default, leaves that action as text.
		/// </summary>
		[Bindable(false), 
		Editor(typeof(System.Web.UI.Design.ImageUrlEditor), typeof(System.Drawing.Design.UITypeEditor)), 
		Category("Appearance"), 
		DescriptionAttribute("The image used for upward movement.")]
		public virtual string UpImageUrl
		{
            get
			{
				if(ViewState["UpImageUrl"] != null)
				{
					return (string)ViewState["UpImageUrl"];
				}
				else
				{
					return "";
				}	
			}
			set
			{
				ViewState["UpImageUrl"] = value;
			}

		}
		
		[Bindable(false),
		Editor(typeof(System.Web.UI.Design.ImageUrlEditor), typeof(System.Drawing.Design.UITypeEditor)), 
		Category("Appearance"), 
		DescriptionAttribute("The image used for downward movement.")]
		public virtual string DownImageUrl
		{
			get
			{
				if(ViewState["DownImageUrl"] != null)
				{
					return (string)ViewState["DownImageUrl"];
				}
				else
				{
					return "";
				}	
			}
			set
			{
				ViewState["DownImageUrl"] = value;
			}

		}
		
		[Bindable(false),
		Editor(typeof(System.Web.UI.Design.ImageUrlEditor), typeof(System.Drawing.Design.UITypeEditor)), 
		Category("Appearance"), 
		DescriptionAttribute("The image used for editing.")]
		public virtual string EditImageUrl
		{
			get
			{
				if(ViewState["EditImageUrl"] != null)
				{
					return (string)ViewState["EditImageUrl"];
				}
				else
				{
					return "";
				}
			}
			set
			{
				ViewState["EditImageUrl"] = value;
			}

		}

		[Bindable(false),
		Editor(typeof(System.Web.UI.Design.ImageUrlEditor), typeof(System.Drawing.Design.UITypeEditor)), 
		Category("Appearance"), 
		DescriptionAttribute("The image used for deleting.")]
		public virtual string DeleteImageUrl
		{
			get
			{
				if(ViewState["DeleteImageUrl"] != null)
				{
					return (string)ViewState["DeleteImageUrl"];
				}
				else
				{
					return "";
				}	
			}
			set
			{
				ViewState["DeleteImageUrl"] = value;
			}

		}





		#endregion
		#region Behavior

		[Bindable(false), 
		Category("Behavior"), 
		DescriptionAttribute("The controls that will be allowed to move items to"),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public MoveToControlCollection MoveToControls
		{
			// Created lazily; if view state tracking has already started, the new collection
			// starts tracking as well, so entries added later are saved.
			get
			{
				if(m_moveToControls == null)
				{
					m_moveToControls = new MoveToControlCollection();
					if(IsTrackingViewState)
					{
						((IStateManager)m_moveToControls).TrackViewState();
					}				
				}
				return m_moveToControls;
			}
		}

		/// <summary>
		/// The Display flags live in view state and drive visibility in OnPreRender, both of the
		/// chosen rendering and of the separating line breaks; up and down default to shown, edit
		/// and delete to hidden.
		/// </summary>
		[Bindable(false), 
		DefaultValue(true), 
		Category("Appearance"), 
		Description("Determines if the Up Text/Image is displayed.")]
		public bool DisplayUp
		{
			get
			{
				if(ViewState["DisplayUp"] != null)
				{
					return (bool)ViewState["DisplayUp"];
				}
				else
				{
					return true;
				}
			}
			set
			{
				ViewState["DisplayUp"] = value;
			}
		}


		[Bindable(false), 
		DefaultValue(true), 
		Category("Appearance"), 
		Description("Determines if the down Text/Image is displayed.")]
		public bool DisplayDown
		{
			get
			{
				if(ViewState["DisplayDown"] != null)
				{
					return (bool)ViewState["DisplayDown"];
				}
				else
				{
					return true;
				}
			}
			set
			{
				ViewState["DisplayDown"] = value;
			}
		}

		[Bindable(false), 
		DefaultValue(false), 
		Category("Appearance"), 
		Description("Determines if the Edit Text/Image is displayed.")]
		public bool DisplayEdit
		{
			get
			{
				if(ViewState["DisplayEdit"] != null)
				{
					return (bool)ViewState["DisplayEdit"];
				}
				else
				{
					return false;
				}
			}
			set
			{
				ViewState["DisplayEdit"] = value;
			}
		}

		[Bindable(false), 
		DefaultValue(false), 
		Category("Appearance"), 
		Description("Determines if the down Text/Image is displayed.")]
		public bool DisplayDelete
		{
			get
			{
				if(ViewState["DisplayDelete"] != null)
				{
					return (bool)ViewState["DisplayDelete"];
				}
				else
				{
					return false;
				}
			}
			set
			{
				ViewState["DisplayDelete"] = value;
			}
		}

		/// <summary>
		/// Created on first read so callers can set sub-properties directly; TrackViewState tracks
		/// it only if it already exists, and LoadViewState creates it through this getter when a
		/// saved style is present.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
		Category("Style"),
		Bindable(true),
		PersistenceMode(PersistenceMode.Attribute),
		NotifyParentProperty(true)]
		public System.Web.UI.WebControls.Style LinkStyle
		{
			get
			{
				if(m_linkStyle == null)
				{
					m_linkStyle = new System.Web.UI.WebControls.Style();
				}
				
				return m_linkStyle;
			}
			set
			{
				m_linkStyle = value;
			}
		}

		/// <summary>
		/// True when the request's user agent contains MSIE or Gecko; this is the only browser test
		/// that EnableClientScript uses.
		/// </summary>
		private bool UpperBrowser
		{
			get
			{
				string browser;
				browser = HttpContext.Current.Request.UserAgent;
				if((browser.IndexOf("MSIE") >= 0)|| (browser.IndexOf("Gecko") >= 0))
				{
					return true;
				}
				
				return false;
			}
		}

		[Bindable(false), 
		DefaultValue(true),
		Category("Behavior"), 
		Description("Determines if most actions will not require a postback.")]
		public bool EnableClientScript
		{
			// The stored value counts only for browsers that UpperBrowser accepts: other browsers
			// read false whatever was set, and accepted browsers read true when nothing is stored.
			// If the browser test throws, the stored value, or true, is returned.
			get
			{
				// try/catch added to help non-supported browsers not generate 
				// errors at design time... all the browser capabiltites do, but
				// EcmaScriptVersion returns 0 at design type, so we can never display.				
				try
				{
					if(ViewState["EnableClientScript"] != null)
					{
						if(UpperBrowser)
						{
							return (bool)ViewState["EnableClientScript"];
						}
						
						return false;

					}
					else
					{
						if(UpperBrowser)
						{
							return true;
						}
						else
						{
							return false;
						}
					}
				}
				catch
				{
					if(ViewState["EnableClientScript"] != null)
					{
						return (bool)ViewState["EnableClientScript"];					
					}																	
					else
					{
						return true;
					}
				}

			}
			// Only a true value touches the inner list; setting false leaves the inner list's view
			// state setting as it was.
			set
			{
				ViewState["EnableClientScript"] = value;
				if(value)
				{
					EnsureChildCreation();
					// turn off viewstate for our inner text box, we'll handle it through our
					// hidden controsl instead
					m_box.EnableViewState = false;	
				}
			}


		}
		
		[Category("Appearance"),
		DefaultValue(false),
		Bindable(false),
		Description("Indicates if the external resource javascript file is used instead of inline Javascript.")]
		public virtual bool UseExternalResource
		{
			// Passed to ResourceHelper in OnPreRender, together with ExternalResourcePath resolved
			// through Page.ResolveUrl, when client script is registered.
			get
			{
				object val = ViewState["UseExternalResource"];
				if(val != null)
				{
					return (bool)val;
				}
				else
				{
					return false;
				}
			}
			set
			{
				ViewState["UseExternalResource"] = value;
			}
		}
		
		[Category("Appearance"),
		DefaultValue(""),
		Bindable(false),
		Description("The path to the external resource javascript file.")]
		public virtual string ExternalResourcePath
		{
			get
			{
				object val = ViewState["ExternalResourcePath"];
				if(val != null)
				{
					return (string)val;
				}
				else
				{
					return "";
				}
			}
			set
			{
				ViewState["ExternalResourcePath"] = value;
			}
		}
	
		/// <summary>
		/// Read only by Sort, which builds its comparer from it; changing it does not reorder the
		/// list until Sort is called.
		/// </summary>
		[Category("Behavior"),DefaultValue(SortType.TextAscending),Bindable(false),Description("The sort order of the list items.")]
		public virtual SortType SortOrder
		{
			get
			{
				object val = ViewState["SortOrder"];
				if(val != null)
				{
					return (SortType)val;					
				}
				else
				{
					return SortType.TextAscending;
				}
			}
			set
			{
				ViewState["SortOrder"] = value;
			}
		}

		/// <summary>
		/// Read in CreateChildControls to put the action cell to the left or right of the list; any
		/// value other than Left gives the right side.
		/// </summary>
		[DefaultValue(HorizontalAlignment.Right),Description("The side that the add, edit, delete, and move to control links/images will appear on."),Category("Appearance"),Bindable(false)]
		public virtual HorizontalAlignment LinkAlignment
		{
			get
			{
				object val = ViewState["LinkAlignment"];
				if(val != null)
				{
					return (HorizontalAlignment)val;					
				}
				else
				{
					return HorizontalAlignment.Right;
				}
			}
			set
			{
				ViewState["LinkAlignment"] = value;
			}
		}

		/// <summary>
		/// When true, the plain Button variant is shown for every action; when false, the image
		/// URLs choose between image buttons and text links, or the hyperlinks when client script
		/// is on.
		/// </summary>
		[Category("Appearance"),DefaultValue(false),Bindable(false),Description("Indicates if the up, down, add, edit, and move to control links are displayed as buttons.")]
		public virtual bool DisplayAsButtons
		{
			get
			{
				object val = ViewState["DisplayAsButtons"];
				if(val != null)
				{
					return (bool)val;					
				}
				else
				{
                    return false;
				}
			
			}
			set
			{
				ViewState["DisplayAsButtons"] = value;
			}
		}

		#endregion Properties
		#region Constructor and Rendering Logic

		/// <summary>
		/// Makes the child instances exist before any caller touches the collection, without
		/// forcing CreateChildControls.
		/// </summary>
		public override System.Web.UI.ControlCollection Controls
		{
			get
			{
				EnsureChildCreation();
				return base.Controls;
			}
		}

		protected override void OnInit(System.EventArgs e)
		{
			base.OnInit(e);
			// create the children now, so that the list keeps in its view state what the page adds
			EnsureChildControls();
		}

		/// <summary>
		/// Runs after view state is restored, so items posted back through the hidden fields
		/// replace what view state rebuilt.
		/// </summary>
		protected override void OnLoad(System.EventArgs e)
		{
			base.OnLoad(e);
			LoadItems();
		}

		/// <summary>
		/// Only instantiates the children; they join the control tree in CreateChildControls.
		/// Properties call this so they can forward to m_box at any time, including while the
		/// markup is parsed.
		/// </summary>
		private void EnsureChildCreation()
		{
			if(!m_controlsCreated)
			{
				m_box = new MultiTextListBox();				
				
				m_linkUp = new LinkButton();
				m_linkDown = new LinkButton();	
				m_linkDelete = new LinkButton();
				m_linkEdit = new LinkButton();
				m_imgUp = new ImageButton();	
				m_imgDown = new ImageButton();	
				m_imgDelete = new ImageButton();	
				m_imgEdit = new ImageButton();	
				m_hlUp = new HyperLink();
				m_hlDown = new HyperLink();
				m_iUp = new System.Web.UI.WebControls.Image();
				m_iDown = new System.Web.UI.WebControls.Image();

				m_btnUp = new Button();
				m_btnDown = new Button();	
				m_btnDelete = new Button();
				m_btnEdit = new Button();
				m_tr = new TableRow();
				m_boxCell = new TableCell();
				m_linkCell = new TableCell();

				m_litBr1 = new LiteralControl("<br>");
				m_litBr2 = new LiteralControl("<br>");
				m_litBr3 = new LiteralControl("<br>");

				m_controlPH = new PlaceHolder();

				m_hidden = new HtmlInputHidden();
				m_hiddenLoad = new HtmlInputHidden();
				m_controlsCreated = true;
			}
		}

		/// <summary>
		/// Builds the row and its cells, puts the inner list and both hidden fields in the list
		/// cell, and puts the action controls in the order up, down, move-to placeholder, edit,
		/// delete.
		/// </summary>
		protected override void CreateChildControls()
		{
			Controls.Clear();
			EnsureChildCreation();
			// These fixed IDs give client IDs ending in _List, _Values and _Load; OnPreRender
			// rebuilds those suffixes from a target list's ClientID in its move-to script.
			m_box.ID = "List";

			m_hidden.ID = "Values";
			m_hiddenLoad.ID = "Load";

			Controls.Add(m_tr);			

			if(LinkAlignment == HorizontalAlignment.Left)
			{
				m_tr.Cells.Add(m_linkCell);
				m_tr.Cells.Add(m_boxCell);
			}
			else
			{
				m_tr.Cells.Add(m_boxCell);
				m_tr.Cells.Add(m_linkCell);
			}

			m_boxCell.Controls.Add(m_box);
			m_boxCell.Controls.Add(m_hidden);
			m_boxCell.Controls.Add(m_hiddenLoad);


			// set the controls
			m_linkCell.Controls.Add(m_linkUp);
			m_linkCell.Controls.Add(m_imgUp);
			m_linkCell.Controls.Add(m_hlUp);
			m_linkCell.Controls.Add(m_btnUp);

			m_linkCell.Controls.Add(m_litBr1);

			m_linkCell.Controls.Add(m_linkDown);
			m_linkCell.Controls.Add(m_imgDown);
			m_linkCell.Controls.Add(m_hlDown);
			m_linkCell.Controls.Add(m_btnDown);

			m_linkCell.Controls.Add(m_controlPH);
			
			m_linkCell.Controls.Add(m_litBr2);

			m_linkCell.Controls.Add(m_linkEdit);
			m_linkCell.Controls.Add(m_imgEdit);
			m_linkCell.Controls.Add(m_btnEdit);

			m_linkCell.Controls.Add(m_litBr3);

			m_linkCell.Controls.Add(m_linkDelete);
			m_linkCell.Controls.Add(m_imgDelete);	
			m_linkCell.Controls.Add(m_btnDelete);

			// The image and link variants post back to server handlers; the up and down handlers
			// read the direction from the CommandName set in OnPreRender.
			m_imgDown.Click += new ImageClickEventHandler(UpDown_Image_Click);
			m_imgUp.Click += new ImageClickEventHandler(UpDown_Image_Click);
			m_imgEdit.Click += new ImageClickEventHandler(Edit_Image_Click);
			m_imgDelete.Click += new ImageClickEventHandler(Delete_Image_Click);

			m_linkDown.Click += new System.EventHandler(UpDown_Link_Click);
			m_linkUp.Click += new System.EventHandler(UpDown_Link_Click);
			m_linkEdit.Click += new System.EventHandler(Edit_Link_Click);
			m_linkDelete.Click += new System.EventHandler(Delete_Link_Click);
			m_btnEdit.Click += new System.EventHandler(Edit_Link_Click);
			m_btnDelete.Click += new System.EventHandler(Delete_Link_Click);
			// With client script on, the up and down buttons instead get an onclick in OnPreRender
			// that returns false, so no server handler is attached to them.
			if(!EnableClientScript)
			{
				m_btnDown.Click += new System.EventHandler(UpDown_Link_Click);
				m_btnUp.Click += new System.EventHandler(UpDown_Link_Click);
			}

			// Relays the inner list's selection change as this control's SelectedIndexChanged.
			m_box.SelectedIndexChanged += new System.EventHandler(ListBox_IndexChanged);

			// don not cause validation
			m_linkDown.CausesValidation = false;
			m_linkUp.CausesValidation = false;
			m_linkDelete.CausesValidation = false;
			m_linkEdit.CausesValidation = false;

			m_imgDelete.CausesValidation = false;
			m_imgUp.CausesValidation = false;
			m_imgEdit.CausesValidation = false;
			m_imgDown.CausesValidation = false;
			
			m_btnUp.CausesValidation = false;
			m_btnDown.CausesValidation = false;
			m_btnEdit.CausesValidation = false;
			m_btnDelete.CausesValidation = false;
		}

		/// <summary>
		/// Runs on every request: it syncs the inner list and the action controls with this
		/// control's properties, builds the move-to controls, chooses the visible rendering of each
		/// action and registers the client script when that is enabled.
		/// </summary>
		protected override void OnPreRender(System.EventArgs e)
		{
            // Tracks whether the next move-to control is the first one added, which decides its
            // leading line break.
            bool isFirst = true;

			// Passed as a lowercase true or false literal to every client-side function call built
			// below.
			bool isMulti = (SelectionMode == ListSelectionMode.Multiple);

			// some controls need to be disabled instead of not displayed.
			m_box.Enabled = this.Enabled;

			m_linkDown.Enabled = this.Enabled;			
			m_imgDown.Enabled = this.Enabled;
			m_hlDown.Enabled = this.Enabled;

			m_linkUp.Enabled = this.Enabled;
			m_imgUp.Enabled = this.Enabled;
			m_hlUp.Enabled = this.Enabled;

			m_linkDelete.Enabled = this.Enabled;
			m_imgDelete.Enabled = this.Enabled;

			m_linkEdit.Enabled = this.Enabled;
			m_imgEdit.Enabled = this.Enabled;

			m_btnUp.Enabled = this.Enabled;
			m_btnDown.Enabled = this.Enabled;
			m_btnEdit.Enabled = this.Enabled;
			m_btnDelete.Enabled = this.Enabled;
			
			// The Load flag always renders as false; LoadItems rebuilds from Values only when the
			// posted flag parses to true.
			m_hiddenLoad.Value = "false";

			m_box.EnableViewState = EnableViewState;

			m_box.AutoPostBack = AutoPostBack;
			
			m_box.SelectionMode = SelectionMode;

			// Hidden entries are skipped entirely; each visible one must name a control found in
			// this control's naming container.
			foreach(MoveToControl mc in MoveToControls)
			{				
				if(mc.Visible)
				{
					// if the control exists, allow the link to be added.
					Control ctl = NamingContainer.FindControl(mc.ControlID);

					// A missing target throws and stops the render.
					if(ctl == null)
					{
						throw new ArgumentNullException(mc.ControlID, "Control Not Found, ");
					}
					else
					{
						// The exact-type comparison rejects subclasses as well as other control
						// types.
						if(ctl.GetType() != typeof(pelbeDex.UI.OrderedListBox))
						{
							throw new ArgumentNullException(mc.ControlID, "Control Not Of Type pelbeDex.UI.OrderedListBox, ");
						}
						// Mismatched EnableClientScript values between the two lists throw rather
						// than render a move-to control.
						if(((OrderedListBox)ctl).EnableClientScript != EnableClientScript)
						{
							throw new Exception(mc.ControlID + " and " + this.ID + " must have the same EnabledClientScript value.");
						}
					
					}

					// create the links
					HyperLink hlink = new HyperLink();
					// A hyperlink and a button are built for each target; DisplayAsButtons decides
					// which one is added.
					System.Web.UI.WebControls.Image image = new System.Web.UI.WebControls.Image();
					Button btn = new Button();
					LiteralControl lb = new LiteralControl("<br>");

					btn.Text = mc.Text;					
					
					// An empty or whitespace ImageUrl throws into the catch block, which falls
					// back to a text hyperlink; otherwise the image, with the text as its tooltip,
					// becomes the hyperlink's content.
					try
					{
						if(mc.ImageUrl.Trim().Length == 0)
						{
							throw new Exception();
						}
						// letting button based on ImageUrl for tho the setting DisplayAsButtons
						// gets precedence
						image.ToolTip = mc.Text;
						image.ImageUrl = mc.ImageUrl;
						hlink.Controls.Add(image);
					}
					catch
					{						
						hlink.Text = mc.Text;
					}
					finally
					{
						// Runs on both paths, so the click wiring is added whether the hyperlink
						// shows an image or text.
						if(!EnableClientScript)
						{
							// Without client script, both controls post back to this control with
							// the target's ControlID as the event argument, which
							// RaisePostBackEvent passes on to MoveItemToControl.
							btn.Attributes.Add("onclick", this.Page.GetPostBackClientEvent(this, mc.ControlID));
							hlink.NavigateUrl = "javascript:" + this.Page.GetPostBackClientEvent(this, mc.ControlID);
						}
						else
						{
							// With client script, the call passes this list's and the target's
							// list, Values and Load client IDs, the MakeCopy flag and isMulti. The
							// button's onclick returns false so the button does not also submit
							// the form.
							btn.Attributes.Add("onclick", "OrderedListBox_MoveItem('" + m_box.ClientID + "', '" + ctl.ClientID + "_List', '" 
								+ m_hidden.ClientID + "', '" + m_hiddenLoad.ClientID + "', '" + ctl.ClientID + "_Values', '" + 
								ctl.ClientID + "_Load', " + mc.MakeCopy.ToString().ToLower() + ", " + isMulti.ToString().ToLower() + ");return false;");
							hlink.NavigateUrl = "javascript:OrderedListBox_MoveItem('" + m_box.ClientID + "', '" + ctl.ClientID + "_List', '" 
								+ m_hidden.ClientID + "', '" + m_hiddenLoad.ClientID + "', '" + ctl.ClientID + "_Values', '" + 
								ctl.ClientID + "_Load', " + mc.MakeCopy.ToString().ToLower() + ", " + isMulti.ToString().ToLower() + ");";
						}


						// A move-to control is enabled only when both this list and the target are
						// enabled.
						btn.Enabled = this.Enabled && ((OrderedListBox)ctl).Enabled;
						btn.MergeStyle(LinkStyle);
						hlink.Enabled = this.Enabled && ((OrderedListBox)ctl).Enabled;
						hlink.MergeStyle(LinkStyle);


						// The first move-to control gets a line break only if an up or down
						// control is displayed above it; every later one gets a break. Example:
						// with DisplayUp and DisplayDown both false and three targets, the breaks
						// are hidden, shown, shown.
						if(DisplayUp || DisplayDown)
						{
                            if(isFirst)
							{
								lb.Visible = true;
							}
							else
							{
								lb.Visible = false;
							}
						}
						else
						{
							lb.Visible = false;						
						}
						
						if(!isFirst)
						{
							lb.Visible = true;
						}
						else
						{
							isFirst = false;
						}

						// The break goes in before the control, separating it from whatever comes
						// before it in the placeholder.
						m_controlPH.Controls.Add(lb);
						

						if(DisplayAsButtons)
						{
							m_controlPH.Controls.Add(btn);
						}
						else
						{							
							m_controlPH.Controls.Add(hlink);							
						}


						
					}
					
				}
			}

			// now set attributes from our public props
			m_linkDelete.MergeStyle(LinkStyle);
			m_linkDown.MergeStyle(LinkStyle);
			m_linkEdit.MergeStyle(LinkStyle);
			m_linkUp.MergeStyle(LinkStyle);
			m_hlUp.MergeStyle(LinkStyle);
			m_hlDown.MergeStyle(LinkStyle);
			m_btnUp.MergeStyle(LinkStyle);
			m_btnDown.MergeStyle(LinkStyle);
			m_btnEdit.MergeStyle(LinkStyle);
			m_btnDelete.MergeStyle(LinkStyle);

			// The image URLs feed both the image buttons and the images nested in the client-side
			// hyperlinks.
			m_imgDown.ImageUrl = DownImageUrl;
			m_imgUp.ImageUrl = UpImageUrl;
			m_imgEdit.ImageUrl = EditImageUrl;
			m_imgDelete.ImageUrl = DeleteImageUrl;

			m_iDown.ImageUrl = DownImageUrl;
			m_iUp.ImageUrl = UpImageUrl;

			m_linkDown.Text = DownText;
			m_imgDown.ToolTip = DownText;
			m_hlDown.Text = DownText;
			m_iDown.ToolTip = DownText;
			m_btnDown.Text = DownText;

			m_linkUp.Text = UpText;
			m_imgUp.ToolTip = UpText;			
			m_hlUp.Text = UpText;
			m_iUp.ToolTip = UpText;
			m_btnUp.Text = UpText;

			m_linkEdit.Text = EditText;
			m_imgEdit.ToolTip = EditText;
			m_btnEdit.Text = EditText;

			m_linkDelete.Text = DeleteText;
			m_imgDelete.ToolTip = DeleteText;
			m_btnDelete.Text = DeleteText;

			// Up and down share one handler per kind of control, which reads these names to choose
			// the direction.
			m_imgDown.CommandName = "down";
			m_imgUp.CommandName = "up";

			m_linkDown.CommandName = "down";
			m_linkUp.CommandName = "up";
			
			m_btnUp.CommandName = "up";
			m_btnDown.CommandName = "down";

			// The hyperlink URLs are always built, but these hyperlinks are visible only when
			// client script is on.
			m_hlUp.NavigateUrl = "javascript:OrderedListBox_MoveUp('" + m_box.ClientID + "', '" 
				+ m_hidden.ClientID + "', '" + m_hiddenLoad.ClientID + "', " + isMulti.ToString().ToLower() + ");";
			m_hlDown.NavigateUrl = "javascript:OrderedListBox_MoveDown('" + m_box.ClientID + "', '" 
				+ m_hidden.ClientID + "', '" + m_hiddenLoad.ClientID + "', " + isMulti.ToString().ToLower() + ");";

			// Client-side button clicks run the move function and return false, so the form is not
			// submitted.
			if(DisplayAsButtons)
			{
				if(EnableClientScript)
				{
					m_btnUp.Attributes.Add("onclick", "OrderedListBox_MoveUp('" + m_box.ClientID + "', '" 
						+ m_hidden.ClientID + "', '" + m_hiddenLoad.ClientID + "', " + isMulti.ToString().ToLower() + ");return false;");
					m_btnDown.Attributes.Add("onclick", "OrderedListBox_MoveDown('" + m_box.ClientID + "', '" 
						+ m_hidden.ClientID + "', '" + m_hiddenLoad.ClientID + "', " + isMulti.ToString().ToLower() + ");return false;");
				}
			}


			// check for client script
			if(EnableClientScript)
			{
				// Every selection change on the client rewrites the hidden fields through
				// OrderedListBox_SetValues.
				m_box.Attributes.Add("onchange", "javascript:OrderedListBox_SetValues(this, document.getElementById('" + 
					m_hidden.ClientID + "'), document.getElementById('" + m_hiddenLoad.ClientID + "'));");

				// The postback link and image variants of up and down are hidden when client
				// script is on.
				m_imgUp.Visible = false;
				m_imgDown.Visible = false;
				m_linkUp.Visible = false;
				m_linkDown.Visible = false;

				if(DisplayAsButtons)
				{
					m_btnUp.Visible = DisplayUp;
					m_btnDown.Visible = DisplayDown;					
					m_hlUp.Visible = false;
					m_hlDown.Visible = false;

				}
				else
				{
					m_btnUp.Visible = false;
					m_btnDown.Visible = false;
					m_hlUp.Visible = DisplayUp;
					m_hlDown.Visible = DisplayDown;

					// Images replace the hyperlink text only when both the up and the down image
					// URLs are set; if either is missing, both stay text.
					if(UpImageUrl.Length != 0 && DownImageUrl.Length != 0)
					{
						m_hlUp.Text = "";
						m_hlDown.Text = "";
						
						m_hlUp.Controls.Add(m_iUp);
						m_hlDown.Controls.Add(m_iDown);
					}
				}
			}
			else
			{
				// Without client script the javascript hyperlinks are hidden, and the choice is
				// between button, text link and image button.
				m_hlUp.Visible = false;
				m_hlDown.Visible = false;
				if(DisplayAsButtons)
				{
					m_imgUp.Visible = false;
					m_imgDown.Visible = false;
					m_linkUp.Visible = false;
					m_linkDown.Visible = false;
					
					m_btnUp.Visible = DisplayUp;
					m_btnDown.Visible = DisplayDown;					

				}
				else if(UpImageUrl.Length == 0 || DownImageUrl.Length == 0)
				{
					// If either the up or the down image URL is empty, both use text link buttons.
					m_imgDown.Visible = false;
					m_imgUp.Visible = false;

					m_btnUp.Visible = false;
					m_btnDown.Visible = false;
					
					m_linkDown.Visible = DisplayDown;
					m_linkUp.Visible = DisplayUp;
				}
				else
				{
					// Both URLs are set, so up and down post back through image buttons.
					m_linkDown.Visible = false;
					m_linkUp.Visible = false;
					
					m_imgDown.Visible = DisplayDown;
					m_imgUp.Visible = DisplayUp;

					m_btnUp.Visible = false;
					m_btnDown.Visible = false;

				}
			}

			// Edit has no client-side path; every visible variant posts back to EditItem.
			if(DisplayAsButtons)
			{

				m_btnEdit.Visible = DisplayEdit;		
				m_imgEdit.Visible = false;
				m_linkEdit.Visible = false;
			}
			else if(EditImageUrl.Length == 0)
			{
				m_imgEdit.Visible = false;
				m_btnEdit.Visible = false;
				m_linkEdit.Visible = DisplayEdit;
			}
			else
			{
				m_imgEdit.Visible = DisplayEdit;
				m_btnEdit.Visible = false;
				m_linkEdit.Visible = false;
			}

			// Delete makes the same choice as edit, driven by DeleteImageUrl.
			if(DisplayAsButtons)
			{
				m_imgDelete.Visible = false;
				m_linkDelete.Visible = false;		
				m_btnDelete.Visible = DisplayDelete;		

			}
			else if(DeleteImageUrl.Length == 0)
			{
				m_imgDelete.Visible = false;
				m_btnDelete.Visible = false;		
				m_linkDelete.Visible = DisplayDelete;

			}
			else
			{
				m_imgDelete.Visible = DisplayDelete;
				m_btnDelete.Visible = false;		
				m_linkDelete.Visible = false;
			}

			// The break between up and down shows only when both are displayed.
			if(DisplayUp && DisplayDown)
			{
				m_litBr1.Visible = true;
			}
			else
			{
				m_litBr1.Visible = false;
			}

			// The break before edit counts move-to targets by Count, which includes entries that
			// are not visible.
			if((DisplayUp || DisplayDown || MoveToControls.Count > 0) && (DisplayEdit))
			{
				m_litBr2.Visible = true;
			}
			else
			{
				m_litBr2.Visible = false;
			}

			if((DisplayUp || DisplayDown || DisplayEdit || MoveToControls.Count > 0) && (DisplayDelete))
			{
				m_litBr3.Visible = true;
			}
			else
			{
				m_litBr3.Visible = false;
			}
			
			m_boxCell.VerticalAlign = VerticalAlign.Top;
			m_linkCell.VerticalAlign = VerticalAlign.Top;
			
			if(EnableClientScript)
			{
				// Registers the client functions referenced above through ResourceHelper under the
				// OrderedListBox key, passing UseExternalResource and the resolved
				// ExternalResourcePath.
				ResourceHelper.RegisterScriptBlock(typeof(OrderedListBox), Page, "OrderedListBox", "Supported", UseExternalResource, Page.ResolveUrl(ExternalResourcePath));
			
			}

		}

		#endregion Constructor and Rendering Logic


		#region Private Event Handlers

		/// <summary>
		/// Shared by the up and down image buttons; any CommandName other than up moves down.
		/// </summary>
		private void UpDown_Image_Click(object sender, ImageClickEventArgs e)
		{		
			if(((ImageButton)sender).CommandName == "up")
			{
				MoveItem(true);
			}
			else
			{
				MoveItem(false);
			}
		}

		private void MoveTo_Image_Click(object sender, ImageClickEventArgs e)
		{
			MoveItemToControl(((ImageButton)sender).CommandName);
		}

		/// <summary>
		/// Shared by the up and down link buttons and, without client script, by the plain buttons;
		/// the sender's type decides which cast reads CommandName.
		/// </summary>
		private void UpDown_Link_Click(object sender, System.EventArgs e)
		{
			if(sender is LinkButton)
			{
				if(((LinkButton)sender).CommandName == "up")
				{
					MoveItem(true);
				}
				else
				{
					MoveItem(false);
				}
			}
			else
			{
				if(((Button)sender).CommandName == "up")
				{
					MoveItem(true);
				}
				else
				{
					MoveItem(false);
				}
				
			}
			
		}

		private void Edit_Image_Click(object sender, ImageClickEventArgs e)
		{
			EditItem();
		}

		private void Edit_Link_Click(object sender, System.EventArgs e)
		{
			EditItem();
		}

		private void Delete_Image_Click(object sender, ImageClickEventArgs e)
		{
			DeleteItem();
		}

		private void Delete_Link_Click(object sender, System.EventArgs e)
		{
			DeleteItem();
		}
		
		private void ListBox_IndexChanged(object sender, System.EventArgs e)
		{
			OnSelectedIndexChanged(e);
		}

		#endregion Private Event Handlers

		#region Moving Logic
		/// <summary>
		/// Moves each selected item one position up or down by rebuilding the whole item list once
		/// per item, raises ItemMoved per shift, then reselects the moved values. It does nothing
		/// when nothing is selected.
		/// </summary>
		private void MoveItem(bool moveUp)
		{
			// currentItems snapshots the selection with its original indexes before any change;
			// newItems is refilled and cleared for each moved item.
			ArrayList newItems = new ArrayList();
			ArrayList currentItems = new ArrayList();

			// see if an item is selected, if we are moving the item		
			if(m_box.SelectedIndex < 0 )
			{
				return;
			}

			// now, find the item we are suppose to move
			if(SelectionMode == ListSelectionMode.Multiple)
			{			
				// Multiple mode scans every item; single mode uses SelectedIndex and SelectedItem.
				int i;
				for(i = 0; i < m_box.Items.Count; i++)
				{
					ListItem li = m_box.Items[i];
					if(li.Selected)
					{
						currentItems.Add(new SelectedItem(i, li.Text, li.Value));
					}
				}			
			}
			else
			{
				//set to current index
				currentItems.Add(new SelectedItem(m_box.SelectedIndex,m_box.SelectedItem.Text, m_box.SelectedItem.Value));
			}

			// Example for down with items A,B,C,D and B and C selected: C swaps with D, giving
			// A,B,D,C, then B swaps with the item now at index 2, D, giving A,D,B,C.
			if(!moveUp)
			{			
				// start at the end of the array and work backwards.  This is done so in case the 
				// item at the selected index is below another selected index (and not directly under it)
				// we can still move all of the selected items in the order they are selected
				for(int i = currentItems.Count-1; i >= 0; i-- )
				{
					SelectedItem si = (SelectedItem)currentItems[i];
					
					// Once an item is already last, the loop stops, so no earlier selected item
					// moves either; with C and D selected in A,B,C,D the list stays unchanged.
					if(si.CurrentIndex < m_box.Items.Count-1)
					{
						for(int j = 0; j < si.CurrentIndex; j++)
						{
							newItems.Add(m_box.Items[j]);
						}

						// The following item is placed first, then a new ListItem built from the
						// captured text and value; the original item object is dropped, so its
						// selection is lost until the reselection below.
						newItems.Add(m_box.Items[si.CurrentIndex+1]);					
						ListItem li = new ListItem(si.Text, si.Value);
						newItems.Add(li);

						for(int j = si.CurrentIndex+2; j < m_box.Items.Count; j++)
						{
							newItems.Add(m_box.Items[j]);
						}
					
						// trigger the ItemMoved event
						OnItemMoved(new OrderedListBoxEventArgs(li, this));
						
						// The event has already run, so handlers see the list as it was before
						// this shift.
						m_box.Items.Clear();

						foreach(object o in newItems)
						{
							m_box.Items.Add((ListItem)o);
						}

						newItems.Clear();
					}
					else
					{
						// set our counter high so we'll bomb out out of this loop				
						i = -1;
					}
				}				
			}
			else
			{
				// Up works from the first selected item forward, mirroring the down case; an item
				// already at index 0 stops the loop.
				for(int i = 0; i < currentItems.Count; i++)
				{
					SelectedItem si = (SelectedItem)currentItems[i];
					if(si.CurrentIndex > 0)
					{
						for(int j = 0; j < si.CurrentIndex-1; j++)
						{
							newItems.Add(m_box.Items[j]);
						}

						
						// The moved item goes in ahead of its former predecessor.
						ListItem li = new ListItem(si.Text, si.Value);
						newItems.Add(li);
						newItems.Add(m_box.Items[si.CurrentIndex-1]);
						for(int j = si.CurrentIndex+1; j < m_box.Items.Count; j++)
						{
							newItems.Add(m_box.Items[j]);
						}
						
						// trigger the ItemMoved event
						OnItemMoved(new OrderedListBoxEventArgs(li, this));

						m_box.Items.Clear();

						foreach(object o in newItems)
						{
							m_box.Items.Add((ListItem)o);
						}

						newItems.Clear();
					}
					else
					{
						// set our counter high so we'll bomb out out of this loop				
						i = currentItems.Count;
					}
				}
			}

			// deselect all the items
			m_box.SelectedIndex = -1;

			// set a string array with our values, will be passed
			String[] valueArray = new String[currentItems.Count];
			// Values rather than indexes are collected because the positions have changed.
			for(int i = 0; i < currentItems.Count; i++)
			{
				SelectedItem si = (SelectedItem)currentItems[i];
				valueArray[i] = si.Value;
			}

			// re-select them
			m_box.SelectItemByValue(valueArray);
		}

		/// <summary>
		/// Moves or copies the selected items into the OrderedListBox named controlName in the same
		/// naming container; that name's MoveToControl entry decides whether to copy.
		/// </summary>
		private void MoveItemToControl(string controlName)
		{			
			try
			{
				ArrayList currentItems = new ArrayList();

				int index = m_box.SelectedIndex;

				// A target of the wrong type throws InvalidCastException here, which is rethrown
				// below with the control name.
				OrderedListBox ctl = (OrderedListBox)NamingContainer.FindControl(controlName);

				if(index >= 0)
				{
					// now, find the item we are suppose to move
					if(SelectionMode == ListSelectionMode.Multiple)
					{			
						int i;
						for(i = 0; i < m_box.Items.Count; i++)
						{
							ListItem li = m_box.Items[i];
							if(li.Selected)
							{
								currentItems.Add(new SelectedItem(i, li.Text, li.Value));
							}
						}			
					}
					else
					{
						//set to current index
						currentItems.Add(new SelectedItem(index, m_box.SelectedItem.Text, m_box.SelectedItem.Value));
					}

			
					foreach(object o in currentItems)
					{
						SelectedItem si = (SelectedItem)o;

						ListItem li = new ListItem(si.Text, si.Value);

						// The entry is looked up by the same name that came in as the postback
						// argument.
						MoveToControl mc = MoveToControls[MoveToControls.IndexOf(controlName)];
						
						// Moving removes the first item with this value from the source before
						// adding it to the target; copying leaves the source intact.
						if(!mc.MakeCopy)
						{
							m_box.Items.Remove(m_box.Items.FindByValue(li.Value));
						}

						// check to make sure the item isn't there already
						if(!ctl.ItemExists(li.Value, true))
						{
							// ItemCopied fires only when the copy is actually added to the target.
							ctl.Items.Add(li);						
							
							if(mc.MakeCopy)
							{
								// trigger the ItemCopied event
								OnItemCopied(new OrderedListBoxEventArgs(li, ctl));
							}
						}

						// ItemMoved fires for every moved item, even when the target already held
						// the value and nothing was added; the event argument names the target
						// list.
						if(!mc.MakeCopy)
						{
							// trigger the ItemMoved event
							OnItemMoved(new OrderedListBoxEventArgs(li, ctl));
						}					
					}

					// remove all selected items
					ctl.SelectedIndex = -1;

					// The target's selection is cleared and then set to the moved values, so the
					// moved items show as selected there.
					String[] valueArray = new String[currentItems.Count];
				
					for(int i = 0; i < currentItems.Count; i++)
					{
						SelectedItem si = (SelectedItem)currentItems[i];
						valueArray[i] = si.Value;
					}

					ctl.SelectItemByValue(valueArray);

				}
			}
			catch(InvalidCastException ice)
			{
				// Wraps the cast failure with the name of the offending control.
				throw new InvalidCastException(controlName + " is not of type pelbeDex.UI.OrderedListBox.", ice);
			}
			catch(System.NullReferenceException)
			{

			}
			

		}
		
		
		#endregion Moving Logic
		#region Editing Logic

		/// <summary>
		/// Raises ItemEdited for the first selected item in list order and changes nothing itself.
		/// </summary>
		private void EditItem()
		{		
			// there is only one item that can be edited at once
			foreach(ListItem li in m_box.Items)
			{
				if(li.Selected)
				{
					// trigger the event
					OnItemEdited(new OrderedListBoxEventArgs(li, this));
					break; // leave the loop
				}
			}
		}

		#endregion Editing Logic
		#region Deletion Logic

		/// <summary>
		/// Removes every selected item, matching by value, and raises ItemDeleted for each removal
		/// with a copy of its text and value.
		/// </summary>
		private void DeleteItem()
		{
			ArrayList currentItems = new ArrayList();
			
			if(m_box.SelectedIndex < 0 )
			{
				return;
			}

			// now, find the item we are suppose to move
			if(SelectionMode == ListSelectionMode.Multiple)
			{			
				int i;
				for(i = 0; i < m_box.Items.Count; i++)
				{
					ListItem li = m_box.Items[i];
					if(li.Selected)
					{
						currentItems.Add(new SelectedItem(i, li.Text, li.Value));
					}
				}			
			}
			else
			{
				//set to current index
				currentItems.Add(new SelectedItem(m_box.SelectedIndex, m_box.SelectedItem.Text, m_box.SelectedItem.Value));
			}
			
			
			foreach(object o in currentItems)
			{
				SelectedItem si = (SelectedItem)o;
				
				ListItem li = new ListItem(si.Text, si.Value);
				
				// Removal goes by value rather than index, so earlier removals in this loop do not
				// shift which item is found.
				m_box.Items.Remove(m_box.Items.FindByValue(si.Value));
				
				// trigger the ItemDeleted event
				OnItemDeleted(new OrderedListBoxEventArgs(li, this));
			}

		}

		#endregion Deletion Logic

		#region Database Access

		/// <summary>
		/// Forwarded to the inner list after making sure it exists; the one-argument overload
		/// passes true.
		/// </summary>
		public virtual bool ItemExists(string value, bool searchByValue)
		{
			EnsureChildCreation();			
			return m_box.ItemExists(value, searchByValue);
		}
		
		public virtual bool ItemExists(string value)
		{
			return ItemExists(value, true);
		}

		/// <summary>
		/// The selection helpers also make sure the inner list exists, so they can be called before
		/// the control is in the tree.
		/// </summary>
		public virtual void SelectItemByText(string text)
		{
			EnsureChildCreation();			
			m_box.SelectItemByText(text);
		}

		public virtual void SelectItemByValue(string value)
		{
			EnsureChildCreation();
			m_box.SelectItemByValue(value);
		}

		public virtual void SelectItemByValue(string[] valueArray)
		{
			EnsureChildCreation();
			m_box.SelectItemByValue(valueArray);
		}

		#endregion Database Access

		#region Loading Logic

		/// <summary>
		/// Rebuilds the inner list from the Values field when both hidden fields were posted and
		/// Load parses true, and raises ItemMoved for items that are new or have changed position.
		/// </summary>
		private void LoadItems()
		{
			EnsureChildControls();

			// The posted fields are looked up by the hidden inputs' Name, which carries the
			// naming-container prefix.
			if(HttpContext.Current.Request.Form[m_hidden.Name] != null && HttpContext.Current.Request.Form[m_hiddenLoad.Name] != null)
			{								
				string itemValues = 
					HttpContext.Current.Request.Form[m_hidden.Name];

				// bool.Parse throws on any text other than true or false, matched without regard
				// to case.
				bool load = 
					bool.Parse(HttpContext.Current.Request.Form[m_hiddenLoad.Name]);

				string[] items = 
					itemValues.Split(Convert.ToChar(pelbeDex.UI.OrderedListBox.ITEM_SEPARATOR));

				ArrayList postedItems = new ArrayList();

				if(load)
				{
					for(int i = 0; i < items.Length; i++)
					{
						string item = items[i];
						// Empty segments, such as the one after a trailing separator, are skipped.
						if(item.Length != 0)
						{
							// Each item needs at least three parts, in the order text, value,
							// selected flag; fewer parts throw IndexOutOfRangeException.
							string[] itemValue 
								= item.Split(Convert.ToChar(pelbeDex.UI.OrderedListBox.ITEM_PROPERTY_SEPARATOR));

							string text = itemValue[0];
							string value = itemValue[1];
							string selected = itemValue[2];

							bool isNew = false;
							bool isMoved = false;
							ListItem li = new ListItem();

							// An item is new when its value is not in the list that view state
							// restored; otherwise it counts as moved when the item at the same
							// index has a different value. Example: old A,B,C posted as B,A,C
							// marks B and A as moved and C as not moved.
							isNew = !m_box.ItemExists(value);

							if(!isNew)
							{
								// check if item was moved.

								if(i < m_box.Items.Count)
								{
									if(m_box.Items[i].Value != value)
									{
										isMoved = true;
									}
								}
							}



							li.Text = text;
							li.Value = value;
							// Parsing the selected part carries the client-side selection across
							// the postback.
							li.Selected = bool.Parse(selected);

							postedItems.Add(new PostedItem(li, isNew, isMoved));
						}
					}

					// The list is cleared only after every part has parsed, so a parse error
					// leaves the old list in place.
					m_box.Items.Clear();

					foreach(PostedItem pi in postedItems)
					{
						m_box.Items.Add(pi.Item);

						// Events fire as each item is added, so a handler sees the list only
						// partly rebuilt.
						if(pi.IsNew || pi.IsMoved)
						{
							OnItemMoved(new OrderedListBoxEventArgs(pi.Item, this));	
						}
					}

				}

			}
		}
			
		#endregion
		#region IPostBackEventHandler Members

		/// <summary>
		/// The argument is the move-to target's ControlID, taken from the postback scripts built in
		/// OnPreRender.
		/// </summary>
		public void RaisePostBackEvent(string eventArgument)
		{
			MoveItemToControl(eventArgument);
		}

		#endregion

		#region Save/Load View State

		/// <summary>
		/// Slot 0 holds the base view state, slot 1 the move-to collection (null when it is empty
		/// or was never created), slot 2 the link style; LoadViewState requires this three-slot
		/// shape.
		/// </summary>
		protected override object SaveViewState()
		{
			object[] o = new object[3];
			
					
			object o1 = base.SaveViewState();
			object o2 = null;
			object o3 = (m_linkStyle==null) ? null : ((IStateManager)m_linkStyle).SaveViewState();
			
			if(m_moveToControls != null)
			{
				if(m_moveToControls.Count > 0)
				{
					o2 = ((IStateManager)m_moveToControls).SaveViewState();
				}
			}

			o[0] = o1;
			o[1] = o2;
			o[2] = o3;

			return o;
		}

		/// <summary>
		/// Children that exist before tracking begins are switched to tracking as well;
		/// MoveToControls starts tracking on its own if it is created later.
		/// </summary>
		protected override void TrackViewState()
		{
			base.TrackViewState();
			if(m_moveToControls != null)
			{
				((IStateManager)m_moveToControls).TrackViewState();
			}	

			if(m_linkStyle != null)
			{
				((IStateManager)m_linkStyle).TrackViewState();
			}
		}

		/// <summary>
		/// Any non-null state that is not three slots throws ArgumentException; the base state is
		/// restored first, then the collection and the style, which their getters create on demand.
		/// </summary>
		protected override void LoadViewState(object state)
		{
			object baseState=null;			
			object[] savedState=null;

			if (state != null)
			{
				savedState = (object[]) state;
				if (savedState.Length != 3)
					throw new System.ArgumentException("Invalid ViewState");

				baseState = savedState[0];
			}

			base.LoadViewState(baseState);

			if (savedState != null && savedState[1] != null)
				((IStateManager) MoveToControls).LoadViewState(savedState[1]);

			if (savedState != null && savedState[2] != null)
				((IStateManager) LinkStyle).LoadViewState(savedState[2]);

		}
	
		#endregion		

		#region AddtionalMethods

		/// <summary>
		/// Binds only the inner list, after making sure it exists; the action controls take no
		/// data.
		/// </summary>
		public override void DataBind()
		{
			// check to see if we need to ensure child creation
			EnsureChildCreation();
			m_box.DataBind();
		}

		/// <summary>
		/// Copies the items into an ArrayList, sorts them with an ItemComparer built from
		/// SortOrder, then adds them back. The same ListItem objects are reused, so their selection
		/// survives the sort.
		/// </summary>
		public void Sort()
		{
			// check to see if we need to ensure child creation
			EnsureChildCreation();
			
			// add items to array list

			ArrayList sortItems = new ArrayList(m_box.Items);

			sortItems.Sort(new ItemComparer(SortOrder));

			// repopulate the list

			m_box.Items.Clear();
			
			foreach(ListItem li in sortItems)
			{
				m_box.Items.Add(li);
			}

		}
		#endregion

	}
}
