/*
 * Builds single-cell table rows that hold FAQ questions and answers, and forwards commands raised
 * inside them. At pre-render, a question row under a FaqRepeater takes the repeater's
 * QuestionStyle and pushes its Collapsed flag onto its AnswerItem. If it is collapsable, it also
 * wires a client-side click that toggles that answer by client id. A collapsable answer row
 * renders its id so the script can find it, and hides itself while collapsed.
 */
using System;
using System.Globalization;
using System.Security.Permissions;
using System.Web;
using System.Web.UI;
using System.Web.UI.Design;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

namespace pelbeDex.UI
{
  /// <summary>
  /// The row is a naming container, so the ids of child controls stay unique per row.
  /// </summary>
  [AspNetHostingPermission(SecurityAction.InheritanceDemand, Level = AspNetHostingPermissionLevel.Minimal), AspNetHostingPermission(SecurityAction.LinkDemand, Level = AspNetHostingPermissionLevel.Minimal)]
  public class FaqRepeaterItem : TableRow, IDataItemContainer, System.Web.UI.INamingContainer
  {
    // Fields
    private int index;
    private FaqRepeaterItemType itemType;
    private object dataItem;
    private TableCell cell;
    private HyperLink hyperLink;
    private bool collapsable;
    private bool collapsed;
    /// <summary>
    /// Must be assigned for any question row whose parent is a FaqRepeater, since OnPreRender
    /// copies Collapsed onto it and reads its ClientID.
    /// </summary>
    private FaqRepeaterItem answerItem;

    // Methods
    public FaqRepeaterItem(int index, FaqRepeaterItemType itemType, bool collapsable, object dataItem)
    {
      this.index = index;
      this.itemType = itemType;
      this.collapsable = collapsable;
      this.dataItem = dataItem;

      this.cell = new TableCell();
      hyperLink = new HyperLink();

      this.Cells.Add(this.cell);
      // Only question rows get the hyperlink in their cell; other row types keep it detached and
      // leave the cell free for content.
      if (this.itemType == FaqRepeaterItemType.Question)
        this.cell.Controls.Add(hyperLink);
    }

    protected override void AddAttributesToRender(HtmlTextWriter writer)
    {
      // If we are collapsable and it's an Answer, (only answers just be
      // collapsable), we add ourselves as an attribute.
      if (itemType == FaqRepeaterItemType.Answer && collapsable)
      {
        writer.AddAttribute(HtmlTextWriterAttribute.Id, this.ClientID);
        FaqRepeater repeater = this.Parent as FaqRepeater;
        // The hiding applies only when the row sits directly under a FaqRepeater.
        if (repeater != null && collapsed)
          writer.AddStyleAttribute("display", "none");
      }
      base.AddAttributesToRender(writer);
    }

    protected override void OnPreRender(EventArgs e)
    {
      // If we are a question item, add ourselves to the client list.
      // And if we are clickable we also write out the clientside script.
      FaqRepeater repeater = this.Parent as FaqRepeater;
      if (repeater != null && itemType == FaqRepeaterItemType.Question)
      {
        hyperLink.MergeStyle(repeater.QuestionStyle);
        // Copying the state at pre-render means the answer's AddAttributesToRender, which runs
        // later at render time, sees the question's setting.
        AnswerItem.Collapsed = Collapsed;
        if (collapsable)
        {
          hyperLink.NavigateUrl = "javascript:void(0);";
          // For repeater client id R and answer client id A, the onclick becomes
          // FaqRepeater_Find('R').Toggle('A');
          hyperLink.Attributes.Add("onclick", String.Format(CultureInfo.InvariantCulture, "FaqRepeater_Find('{0}').Toggle('{1}');", repeater.ClientID, AnswerItem.ClientID) );
        }
      }
      base.OnPreRender(e);
    }

    protected override bool OnBubbleEvent(object source, EventArgs args)
    {
      CommandEventArgs originalArgs = args as CommandEventArgs;
      if (originalArgs != null)
      {
        FaqRepeaterCommandEventArgs newArgs = new FaqRepeaterCommandEventArgs(this, originalArgs);
        this.RaiseBubbleEvent(this, newArgs);
        // Returning true stops the original event here, so ancestors see only the wrapped args;
        // other event types return false and keep bubbling unchanged.
        return true;
      }
      return false;
    }

    // Properties
    public object DataItem
    {
      get
      {
        return this.dataItem;
      }
      set
      {
        this.dataItem = value;
      }
    }

    public int DataItemIndex
    {
      get
      {
        return this.index;
      }
    }

    /// <summary>
    /// Both indexes return the constructor index, so data and display positions are never told
    /// apart.
    /// </summary>
    public int DisplayIndex
    {
      get
      {
        return this.index;
      }
    }

    public FaqRepeaterItemType ItemType
    {
      get
      {
        return this.itemType;
      }
      internal set
      {
        this.itemType = value;
      }
    }

    public bool Collapsed
    {
      get
      {
        return collapsed;
      }
      set
      {
        collapsed = value;
      }
    }

    public FaqRepeaterItem AnswerItem
    {
      get
      {
        return answerItem;
      }
      internal set
      {
        answerItem = value;
      }
    }

    internal TableCell Cell
    {
      get
      {
        return cell;
      }
    }

    internal HyperLink HyperLink
    {
      get
      {
        return hyperLink;
      }
    }

    internal bool Collapsable
    {
      get { return collapsable; }
    }
  }

  public class FaqRepeaterCommandEventArgs : CommandEventArgs
  {
    // Fields
    private FaqRepeaterItem item;

    // Methods
    public FaqRepeaterCommandEventArgs(FaqRepeaterItem item, CommandEventArgs originalArgs)
      : base(originalArgs)
    {
      this.item = item;
    }

    // Properties
    public FaqRepeaterItem Item
    {
      get { return this.item; }
    }
  }
}
