using System;
using System.Collections;

namespace pelbeDex.UI {
	/*
	 * DummyDataSource class.
	 * 
	 * A data source that is composed of a specified number of null data items.
	 * This class is used to add empty items in controls such as Repeater and
	 * DataGrid, whose UI are not enough for a scenario in which templates are
	 * needed (for example in edit mode in the case of the Repeater).
	 */
	internal sealed class DummyDataSource : ICollection {
		
		/// <summary>
		/// Not checked; zero or a negative count yields an enumerator whose first MoveNext returns
		/// false.
		/// </summary>
		int _dataItemCount;
		
		/*
		 * Constructs a DummyDataSource containing a given number of
		 * null data items.
		 */
		public DummyDataSource(int dataItemCount)  {
			    _dataItemCount = dataItemCount;
		    }

		public int Count {
			get {return _dataItemCount;}
		}

		public bool IsReadOnly {
			get {return false;}
		}
		
		public bool IsSynchronized {
			get {return false;}
		}
		
		public object SyncRoot {
			get {return this;}
		}

		public void CopyTo(Array array, int index) {
			IEnumerator e = GetEnumerator();
			while(e.MoveNext()) {
				// Every copied element is null, and index advances once per item, so the array
				// needs Count free slots from index on.
				array.SetValue(e.Current, index++);
			}
		}

		public IEnumerator GetEnumerator() {
			return new DummyDataSourceEnumerator(_dataItemCount);
		}

		class DummyDataSourceEnumerator : IEnumerator {
			
			int _count;
			int _index;

			public DummyDataSourceEnumerator(int count)  {
				_count = count;
				_index = -1;
			}
			
			public object Current {
				// Every item is null whatever the position, so Current never throws, even before
				// MoveNext or past the end.
				get {return null;}
			}

			public bool MoveNext() {
				++_index;
				// The index keeps growing after the end, so MoveNext keeps returning false until
				// Reset.
				return _index < _count;
			}

			public void Reset() {
				_index = -1;
			}
		}
	}
}
