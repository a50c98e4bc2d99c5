/*
 * Extends ListBox binding so each item's text can be built from several data fields.
 * PerformDataBinding reads the comma-separated DataTextFields, fetches each field from every data
 * item and formats the values into the text, falling back to the base binding when that setting is
 * empty. Post data is read only once the list has items, and the helpers find and select items by
 * text or value.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Globalization;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace pelbeDex.UI
{
	/// <summary>
	/// A ListBox whose items' text can be made from several fields (DataTextFields) through the
	/// DataTextFormatString, with helpers to find and select items.
	/// </summary>
	public class MultiTextListBox : ListBox, IMultiTextListControl
	{
		public virtual string DataTextFields
		{
			get
			{
				object val = ViewState["DataTextFields"];
				return (val != null) ? (string)val : "";
			}
			set
			{
				ViewState["DataTextFields"] = value;
			}
		}

		protected override void PerformDataBinding(IEnumerable dataSource)
		{
			if(DataTextFields.Length == 0)
			{
				base.PerformDataBinding(dataSource);
				return;
			}

			// Each name is trimmed below. For example, fields "Last,First" with format "{0}, {1}"
			// turn Last=Lovelace, First=Ada into "Lovelace, Ada".
			string[] fields = DataTextFields.Split(',');

			if(!AppendDataBoundItems)
			{
				Items.Clear();
			}

			foreach(object dataItem in DataSourceHelper.GetResolvedDataSource(DataSource, DataMember))
			{
				object[] values = new object[fields.Length];
				for(int i = 0; i < fields.Length; i++)
				{
					values[i] = DataBinder.GetPropertyValue(dataItem, fields[i].Trim());
				}

				string text = String.Format(CultureInfo.CurrentCulture, (DataTextFormatString.Length == 0) ? "{0}" : DataTextFormatString, values);
				// With no DataValueField, the value repeats the formatted text.
				string value = (DataValueField.Length == 0) ? text : DataBinder.GetPropertyValue(dataItem, DataValueField, null);

				Items.Add(new ListItem(text, value));
			}
		}

		// with no items yet, the OrderedListBox restores the items and their selection from its hidden field
		protected override bool LoadPostData(string postDataKey, NameValueCollection postCollection)
		{
			// With zero items, the short-circuit skips the base call, so no posted selection is
			// read and no change is reported.
			return Items.Count != 0 && base.LoadPostData(postDataKey, postCollection);
		}

		public virtual bool ItemExists(string value)
		{
			return ItemExists(value, true);
		}

		public virtual bool ItemExists(string value, bool searchByValue)
		{
			return (searchByValue ? Items.FindByValue(value) : Items.FindByText(value)) != null;
		}

		public virtual void SelectItemByText(string text)
		{
			Select(Items.FindByText(text));
		}

		public virtual void SelectItemByValue(string value)
		{
			Select(Items.FindByValue(value));
		}

		/// <summary>
		/// Adds to the current selection without clearing it, whatever the SelectionMode; values
		/// that are not found are skipped.
		/// </summary>
		public virtual void SelectItemByValue(string[] values)
		{
			foreach(string value in values)
			{
				ListItem li = Items.FindByValue(value);
				if(li != null)
				{
					li.Selected = true;
				}
			}
		}

		private void Select(ListItem li)
		{
			if(li != null)
			{
				// In single mode the earlier selection is cleared first. A null item, meaning not
				// found, leaves the selection as it was.
				if(SelectionMode == ListSelectionMode.Single)
				{
					ClearSelection();
				}
				li.Selected = true;
			}
		}
	}
}
