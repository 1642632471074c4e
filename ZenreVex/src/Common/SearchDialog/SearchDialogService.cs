/*
 * Shows a search-in-list dialog over the given items with the watermark and a 12-unit margin on
 * every side, passes on the optional window-styling callback, and returns what ShowDialog yields
 * as T.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using Common;
using ZenreVex.PopupHudEditor;

namespace ZenreVex.Common.SearchDialog
{
    public class SearchDialogService<T> where T : class, ISearchableItem
    {
        public static T ShowSearchDialog(string watermark, IEnumerable<T> itemsToSearch, Action<Window> applyStyleToWnd = null)
        {
            return new DialogService().ShowDialog<T>(new SearchInListDialogViewModel<T>(watermark, itemsToSearch, false), new SearchInListDialogView().WithMargin(12, 12, 12, 12), applyStyleToWnd);
        }
    }
}
