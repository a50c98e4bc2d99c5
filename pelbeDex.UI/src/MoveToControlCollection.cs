/*
 * Holds MoveToControl entries in insertion order, looks them up by ControlID, and saves and
 * restores them as view state. SaveViewState flattens each entry into a five-element array, and
 * LoadViewState rebuilds the list from that same shape, so both must keep the order ControlID,
 * Text, ImageUrl, MakeCopy, Visible.
 */
using System.Collections;
using System.Web.UI;

namespace pelbeDex.UI
{
	/// <summary>
	/// The MoveToControls of an OrderedListBox, kept in its view state.
	/// </summary>
	public class MoveToControlCollection : IEnumerable, IStateManager
	{
		private ArrayList m_items = new ArrayList();
		private bool m_tracking = false;

		public int Count
		{
			get { return m_items.Count; }
		}

		public MoveToControl this[int index]
		{
			get { return (MoveToControl)m_items[index]; }
		}

		public void Add(MoveToControl control)
		{
			m_items.Add(control);
		}

		public int IndexOf(string controlID)
		{
			for(int i = 0; i < m_items.Count; i++)
			{
				// The first match wins, so an entry with a duplicate ControlID further on is never
				// found; -1 means none matched.
				if(this[i].ControlID == controlID)
				{
					return i;
				}
			}
			return -1;
		}

		public IEnumerator GetEnumerator()
		{
			return m_items.GetEnumerator();
		}

		#region IStateManager Members

		bool IStateManager.IsTrackingViewState
		{
			get { return m_tracking; }
		}

		void IStateManager.TrackViewState()
		{
			m_tracking = true;
		}

		object IStateManager.SaveViewState()
		{
			object[] state = new object[m_items.Count];
			for(int i = 0; i < m_items.Count; i++)
			{
				MoveToControl mc = this[i];
				state[i] = new object[] { mc.ControlID, mc.Text, mc.ImageUrl, mc.MakeCopy, mc.Visible };
			}
			return state;
		}

		void IStateManager.LoadViewState(object state)
		{
			// This replaces the entries rather than appending, so anything added before loading is
			// dropped.
			m_items.Clear();
			foreach(object[] values in (object[])state)
			{
				MoveToControl mc = new MoveToControl();
				mc.ControlID = (string)values[0];
				mc.Text = (string)values[1];
				mc.ImageUrl = (string)values[2];
				mc.MakeCopy = (bool)values[3];
				mc.Visible = (bool)values[4];
				m_items.Add(mc);
			}
		}

		#endregion
	}
}
