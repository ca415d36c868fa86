using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using MisaVia.Core;
using System.Windows;
using MisaVia.Data;
using System.Windows.Data;
using System.ComponentModel;
using MisaVia.Controls;
using System.Globalization;

namespace MisaVia.Views
{
    /// <summary>
    /// Helper class to control the server status related to the Time of Day
    /// Piece of the DayVisual.
    /// </summary>
    public class DayVisualController : IDayVisualController
    {
        IValueConverter TimeSpanConverter;
        DayVisualItem newValues;

        /// <summary>
        /// List of DayVisualItems indicating which controls should not be updated
        /// </summary>
        IList<DayVisualItem> excludeList;

        /// <summary>
        /// List of DayVisualItems that drives the UI
        /// </summary>
        IList<DayVisualItem> dayVisualItems;

        /// <summary>
        /// List of times that will be plotted on the UI
        /// </summary>
        IList<TimeSpan> times;
        
        /// <summary>
        /// Create a new instance of DayVisualController class
        /// </summary>
        /// <param name="times">List of times that will be plotted on the UI</param>
        public DayVisualController(IList<TimeSpan> times)
        {
            this.times = times;
            excludeList = new List<DayVisualItem>();
            newValues = new DayVisualItem();
            TimeSpanConverter = new TimeSpanToShortTimeStringConverter();
        }

        /// <summary>
        /// Internal helper function that sets the values in a single DayVisualItem
        /// </summary>
        /// <param name="item">single DayVisualItem that will be set</param>
        /// <param name="topHandleValue">top handle location</param>
        /// <param name="bottomHandleValue">bottom handle location</param>
        /// <param name="isUpdating">whether or not the control should twist the reverse color to show an update</param>
        private void SetValues(DayVisualItem item, int topHandleValue, int bottomHandleValue, bool isUpdating)
        {           
            // Handle values index into times, so each value that is looked up must be a valid
            // index. Equal non-zero values mark a single point in time.
            if(topHandleValue == bottomHandleValue)
            {
                // 0,0 means no band. The item spans 0 to 24 with both handles hidden, and
                // ReverseBackgroundColors follows isUpdating, so an update can show the whole day
                // highlighted.
                if(topHandleValue == 0)
                {
                    item.ReverseBackgroundColors = isUpdating;
                    item.TopHandleValue = 0;
                    item.BottomHandleValue = 24;
                    item.TopHandleVisibility = Visibility.Hidden;
                    item.BottomHandleVisibility = Visibility.Hidden;
                }
                else
                {
                    item.ReverseBackgroundColors = false;
                    item.TopHandleValue = topHandleValue;
                    item.BottomHandleValue = bottomHandleValue;
                    item.TopHandleTime = (string)TimeSpanConverter.Convert(times.ElementAt(topHandleValue), typeof(string), null, CultureInfo.CurrentUICulture);
                    item.TopHandleVisibility = Visibility.Visible;
                    // Only the top handle is shown, so BottomHandleTime keeps whatever value it
                    // had before.
                    item.BottomHandleVisibility = Visibility.Hidden;
                }
            }
            else if (topHandleValue < bottomHandleValue)
            {
                item.ReverseBackgroundColors = false;
                item.TopHandleValue = topHandleValue;
                item.BottomHandleValue = bottomHandleValue;
                // A band starting at 0 begins at the top edge of the day, so there is no top
                // handle to drag.
                item.TopHandleVisibility = topHandleValue == 0 ? Visibility.Hidden : Visibility.Visible;
                item.BottomHandleVisibility = Visibility.Visible;
                item.TopHandleTime = (string)TimeSpanConverter.Convert(times.ElementAt(topHandleValue), typeof(string), null, CultureInfo.CurrentUICulture);
                item.BottomHandleTime = (string)TimeSpanConverter.Convert(times.ElementAt(bottomHandleValue), typeof(string), null, CultureInfo.CurrentUICulture);

            }
            else
            {
                // When top is greater than bottom, the band wraps past midnight. The values are
                // swapped so that Top is never greater than Bottom, and reversed colors paint the
                // outer part as active. For example, top 22 and bottom 6 are stored as 6 and 22
                // with colors reversed.
                item.ReverseBackgroundColors = true;
                item.TopHandleValue = bottomHandleValue;
                item.BottomHandleValue = topHandleValue;
                item.TopHandleVisibility = bottomHandleValue == 0 ? Visibility.Hidden : Visibility.Visible;
                item.BottomHandleVisibility = Visibility.Visible;
                item.TopHandleTime = (string)TimeSpanConverter.Convert(times.ElementAt(bottomHandleValue), typeof(string), null, CultureInfo.CurrentUICulture);
                item.BottomHandleTime = (string)TimeSpanConverter.Convert(times.ElementAt(topHandleValue), typeof(string), null, CultureInfo.CurrentUICulture);
            }
        }

        #region IDayVisualController Members

        /// <summary>
        /// Set the values of multiple DayVisualItems.
        /// </summary>
        /// <param name="topHandleValue">top handle location</param>
        /// <param name="bottomHandleValue">bottom handle location</param>
        /// <param name="isUpdating">whether or not the control should twist the reverse color to show an update</param>
        public void UpdateControls(int topHandleValue, int bottomHandleValue, bool isUpdating)
        {
            // The computed values are held in one scratch item and then copied to every item that
            // is not excluded, so all items show the same band.
            SetValues(newValues, topHandleValue, bottomHandleValue, isUpdating);

            if (dayVisualItems != null)
            {
                foreach (DayVisualItem item in dayVisualItems)
                {
                    // Excluded items keep their own values and are not overwritten by refreshed
                    // server data.
                    if (!excludeList.Contains(item))
                    {
                        item.SetValues(newValues);
                    }
                }
            }
        }

        /// <summary>
        /// updates a single DayVisual item with the proper values
        /// </summary>
        /// <param name="item">single DayVisualItem that will be set.</param>
        /// <param name="topHandleValue">top handle location</param>
        /// <param name="bottomHandleValue">bottom handle location</param>
        /// <param name="isUpdating">whether or not the control should twist the reverse color to show an update</param>
        public void UpdateControl(DayVisualItem item,int topHandleValue, int bottomHandleValue, bool isUpdating)
        {
            // Does nothing until DayVisualItems has been assigned, even though the item passed in
            // is set directly.
            if (dayVisualItems != null)
            {
                SetValues(item, topHandleValue, bottomHandleValue, isUpdating);
            }
        }

        /// <summary>
        /// Adds a single DayVisualItem to the list of items that should not be updated when
        /// the server data is refereshed.  Also clears any grid that is associated with this
        /// item.
        /// </summary>
        /// <param name="item">single DayVisualItem that will not be updated</param>
        public void AddToExcludeList(DayVisualItem item)
        {
            if (!excludeList.Contains(item))
            {
                excludeList.Add(item);
                // Newly excluded items are cleared to the empty 0,0 band.
                UpdateControl(item, 0, 0, false);
            }
        }

        /// <summary>
        /// Removes a single DayVisualItem object from the list of items that should not be
        /// updated when the server data is refreshed. Will also set the values or the items
        /// to the new server value.
        /// </summary>
        /// <param name="item">single DayVisualItem that could be updated</param>
        /// <param name="topHandleValue">top handle location</param>
        /// <param name="bottomHandleValue">bottom handle location</param>
        public void RemoveFromExcludeList(DayVisualItem item, int topHandleValue, int bottomHandleValue)
        {
            // Remove returns false when the item was not excluded, so items that were never
            // excluded are not redrawn.
            if (excludeList.Remove(item))
            {
                // isUpdating is true here, so a restored full-day band is drawn with reversed
                // colors to mark the update.
                UpdateControl(item, topHandleValue, bottomHandleValue, true);
            }
        }
        /// <summary>
        /// Gets or Sets the list of DayVisualItems that drive the UI.
        /// </summary>
        public IList<DayVisualItem> DayVisualItems
        {
            get
            {
                return dayVisualItems;
            }
            set
            {
                dayVisualItems = value;
            }
        }

        /// <summary>
        /// Gets or Sets the List of times that will be plotted on the UI
        /// </summary>
        public IList<TimeSpan> Times
        {
            get
            {
                return times;
            }
            set
            {
                times = value;
            }
        }
        
        #endregion
    }
}
