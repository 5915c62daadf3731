/*
 * Sorts the list's rows by the clicked column. A header click reads that column's binding path and
 * hands it to one shared CustomSorter, which flips the direction it keeps for that property. The
 * sorter is then installed as the custom sort of the items' default collection view.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace obmeno.WPF
{
	public partial class ListViewSorter
	{
 		#region Private Variables 
		// Custom sorter class, which custom sorts and sorts directions for every property of class
		public class CustomSorter : System.Collections.IComparer 
		{
			#region Private Variables
			/// <summary>
			/// Last direction for each property path; an entry is added on first use and never
			/// removed.
			/// </summary>
			Dictionary<string, ListSortDirection> _dictOfSortDirections = new Dictionary<string, ListSortDirection>();
			string _sortPropertyName;
			#endregion
			#region Public Properties
			public string SortPropertyName 
			{
				get 
				{	return _sortPropertyName;	}
				set 
				{
					_sortPropertyName = value;
					// The first set of a new name stores Ascending, and the toggle below flips it
					// at once, so the first click on "Name" sorts descending and the second sorts
					// ascending.
					if (!_dictOfSortDirections.ContainsKey(_sortPropertyName))
					{
						//Add new sorter
						_dictOfSortDirections.Add(_sortPropertyName, ListSortDirection.Ascending);
					}
					// toggle sorter direction 
					_dictOfSortDirections[_sortPropertyName] = 
						(_dictOfSortDirections[_sortPropertyName] == 
						ListSortDirection.Ascending) ? ListSortDirection.Descending: ListSortDirection.Ascending;
				}
			}
			#endregion
			#region Public Methods 
			// default constructor
			public CustomSorter()
			{}
			#region IComparer Members

			public int Compare(object x, object y)
			{
				
					// The property is looked up on x's runtime type on every call; if that type
					// has no such property, Compare returns 0 and the two items count as equal.
					PropertyInfo propInfo = x.GetType().GetProperty(_sortPropertyName);
					if (propInfo != null)
					{	
						object propX = propInfo.GetValue(x, null);
						object propY = propInfo.GetValue(y, null);
						// if property is not IComparable 
						if (!(propX is IComparable) || !(propY is IComparable)) 
							return 0;
						//sort custom
						ListSortDirection listsort = _dictOfSortDirections[_sortPropertyName];
						if (listsort == ListSortDirection.Ascending)
							return ((IComparable)propX).CompareTo(propY);	
						else	
							return ((IComparable)propY).CompareTo(propX);
					}
				
				return 0;
			}

			#endregion
			#endregion
		}
		// Custom sorter
		CustomSorter _customSorter = new CustomSorter();
		// sort direction
		private ListSortDirection _sortDirection = ListSortDirection.Ascending;
 		#endregion

		#region Constructor
		public ListViewSorter()
		{
			this.InitializeComponent();
		}
		#endregion
 
 		#region Private Methods 
		// Event for Header Clicked
		private void GridViewColumnHeaderClickedHandler(object sender, RoutedEventArgs e)
		{
			GridViewColumnHeader gridViewColumnHeader = e.OriginalSource as GridViewColumnHeader;
			if (gridViewColumnHeader == null) return;
			
			Sort(gridViewColumnHeader);
		}
		// Sort
		private void Sort(GridViewColumnHeader columnHeader)
		{
			Binding bind = columnHeader.Column.DisplayMemberBinding as Binding;
			if (bind != null)
			{
				ICollectionView dataView =
					CollectionViewSource.GetDefaultView(this.ItemsSource);
				// The cast requires the default view of ItemsSource to be a ListCollectionView, as
				// it is for IList sources.
				ListCollectionView listCollectionView = (ListCollectionView)dataView;
				_customSorter.SortPropertyName = bind.Path.Path;
				// Setting CustomSort, even to the same sorter instance, makes the view re-sort
				// with the direction just toggled.
				listCollectionView.CustomSort = _customSorter; 
			}
		}
		#endregion
	}
}
