/*
 * Curve selector for the view-only comparison curves: CruveSelectionEventArgs, which the main
 * window's handlers take, carries the curve table index (0-3) and whether that curve is selected.
 */
using System;
using System.Windows.Forms;

namespace IxtaVio
{
    public class usCurveSelector : UserControl
    {
        public class CruveSelectionEventArgs : EventArgs
        {
            private int mSelectedCurveTableIndex = 0;
            private bool mIsSelected = false;

            public CruveSelectionEventArgs(int SelectedCurveTableIndex, bool IsSelected)
            {
                mSelectedCurveTableIndex = SelectedCurveTableIndex;
                mIsSelected = IsSelected;
            }

            public int SelectedCurveTableIndex { get { return mSelectedCurveTableIndex; } }
            public bool IsSelected { get { return mIsSelected; } }
        }
    }
}
