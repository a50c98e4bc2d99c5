using System;
using System.Collections;
using System.ComponentModel;

namespace pelbeDex.UI {
	///<summary>
	/// Utility class that provides helper method related to DataSource properties 
	///</summary>
	internal sealed class DataSourceHelper {
		
		/// <summary>
		///  Returns the <c>IEnumerable</c> on which data-bound controls will bind, given the 
		///  specified raw data source, and a current data member. 
		/// </summary>
		public static IEnumerable GetResolvedDataSource(object source, string member) {
			// A null source, or an IListSource with no list collection and a null list, falls
			// through to the IEnumerable test below; a null source returns null.
			if (source != null && source is IListSource) {
				IListSource listSource = (IListSource)source;
				IList list = listSource.GetList();
				 
				// If the IListSource contains a collection of collections, look for the member
				// signified by the ListName property. Otherwise, use the default member.
				if (listSource.ContainsListCollection) {
					// When the list is not an ITypedList, nothing is returned here and control
					// falls to the IEnumerable check on the source itself.
					if (list != null && list is ITypedList) {
						ITypedList typedList = (ITypedList)list;
						
						// Look for the property whose name matches the ListName property. If none
						// is specified, pick the first property found, if any
						PropertyDescriptorCollection pdc = typedList.GetItemProperties(new 
									PropertyDescriptor[0]);
						if (pdc != null && pdc.Count > 0) {
							PropertyDescriptor pd = null;
							if (member != null && member.Length > 0) {
								// Note that when there is no ListName, the default
								// behavior is to use the first available list.
								// Our IListSource implementation always returns
								// just properties that are enumerables, so by taking
								// the first one we are most of the time correct.
								pd = pdc.Find(member, true);
							} else {
								// With no member given, the first property is taken, whatever its
								// type; the IEnumerable check below decides if it can be used.
								pd = pdc[0];
							}

							// We also verify the retrieved property is an IEnumerable
							if (pd != null) {
								// The value is read from the first list item only, so an empty
								// list fails here rather than reaching the exception below.
								object retValue = pd.GetValue(list[0]);
								// A property whose value is null or not enumerable ends in the
								// missing-member exception, not in a null return.
								if (retValue != null && retValue is IEnumerable) {
									return (IEnumerable)retValue;
									}
								}

							// If the property does not exist, or we could not use it,
							// we complain and throw an exception
							throw new Exception("ListSource_Missing_DataMember - " + member);
							}
						
						// If there are no ITypedElements in the collection, complain
						throw new Exception("ListSource_Without_DataMembers");
						}
					}
				else {
					return list;
					}
				}
			
			// This is after the test for IListSource because if we found
			// an IListSource earlier, the underlying list could still be null, so we
			// default to treating the data source as an enumerable object.  
			if (source is IEnumerable) {
				return (IEnumerable)source;
				}
			// Null means the source could not be resolved to anything bindable.
			return null;
			}
		}
	}
