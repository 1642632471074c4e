/*
 * Base for a tree of logical nodes, each of which can build and fill a WPF FrameworkElement. A
 * node keeps its parent link, its child nodes and its layout values: margin, alignments, grid cell
 * and span, and dock side. SetProperties copies these layout values onto a built view. Subclasses
 * override GetRootView to create the element and override the AddChild, RemoveChild and
 * GetChildrenViews hooks to manage child views; the base hooks do nothing. The fluent setters
 * return the node itself so that calls can be chained.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using ProtoBuf;

namespace ZenreVex.DataView
{
    [ProtoContract]
    public abstract class FrameworkElementLogical
    {
        public FrameworkElementLogical Parent;
        public bool IsInitialized;
        public bool RequiresUpdate;
        public Thickness Margin;
        public VerticalAlignment VerticalAlignment;
        public HorizontalAlignment HorizontalAlignment;
        public List<FrameworkElementLogical> Children = new List<FrameworkElementLogical>();

        public int Column, Row;
        public int ColumnSpan, RowSpan;

        public bool IsRemovedFromVisualTree;
        public Dock? Dock;
        
        private FrameworkElement rootView;

        public FrameworkElement RootView { get => rootView; set => rootView = value; }

        public abstract FrameworkElement GetRootView();

        public virtual void AddChild(FrameworkElement rootView, FrameworkElement child)
        {
        }

        public virtual void RemoveChild(FrameworkElement rootView, FrameworkElement child)
        {
        }

        public virtual IEnumerable<FrameworkElement> GetChildrenViews(FrameworkElement rootView)
        {
            yield break;
        }

        public virtual void PopulateRootView(FrameworkElement rootView)
        {
        }

        public virtual FrameworkElement UpdateRootView(FrameworkElement rootView)
        {
            return rootView;
        }


        /// <summary>
        /// Returns null when there are no children instead of throwing.
        /// </summary>
        public FrameworkElementLogical FirstChild => Children.Count > 0 ? Children[0] : null;


        /// <summary>
        /// Sets the parent link before adding, with no duplicate check, so adding the same node
        /// twice lists it twice in Children.
        /// </summary>
        public void AddLogicalChild(FrameworkElementLogical child)
        {
            child.Parent = this;
            Children.Add(child);
        }

        public void RemoveLogicalChild(FrameworkElementLogical child)
        {
            if (child == null)
                throw new ArgumentNullException(nameof(child));

            // The child is flagged as removed even if it was not in the list, and its Parent link
            // is left as it was.
            Children?.Remove(child);
            child.IsRemovedFromVisualTree = true;
        }

        public T SetProperties<T>(T el) where T : FrameworkElement
        {
            el.Margin = Margin;
            el.VerticalAlignment = VerticalAlignment;
            el.HorizontalAlignment = HorizontalAlignment;
            // Grid attached values are set only when they differ from the Grid defaults (index 0,
            // span 1). For example, SetColumnRow(2, 0) gives Column 2, Row 0 and spans of 1, so
            // only Grid.SetColumn is called.
            if (Column > 0)
                Grid.SetColumn(el, Column);
            if (Row > 0)
                Grid.SetRow(el, Row);
            if (ColumnSpan > 1)
                Grid.SetColumnSpan(el, ColumnSpan);
            if (RowSpan > 1)
                Grid.SetRowSpan(el, RowSpan);

            // Dock is nullable so that nodes outside a DockPanel get no dock value at all.
            if (Dock.HasValue)
                DockPanel.SetDock(el, Dock.Value);

            return el;
        }

        public FrameworkElementLogical AlignTopLeft()
        {
            VerticalAlignment = VerticalAlignment.Top;
            HorizontalAlignment = HorizontalAlignment.Left;
            return this;
        }

        public FrameworkElementLogical AlignToCenter()
        {
            VerticalAlignment = VerticalAlignment.Center;
            HorizontalAlignment = HorizontalAlignment.Center;
            return this;
        }

        public FrameworkElementLogical WithMargin(double left, double top = 0, double right = 0, double bottom = 0)
        {
            Margin = new Thickness(left, top, right, bottom);
            return this;
        }

        /// <summary>
        /// Walks depth-first in pre-order, yielding each child before its own descendants, and
        /// recurses once per tree level.
        /// </summary>
        public IEnumerable<FrameworkElementLogical> GetAllChildren()
        {
            foreach (var child in Children)
            {
                yield return child;

                foreach (var element in child.GetAllChildren())
                    yield return element;
            }
        }

        /// <summary>
        /// Spans default to 1, which SetProperties treats as nothing to set.
        /// </summary>
        public FrameworkElementLogical SetColumnRow(int column, int row, int columnSpan = 1, int rowSpan = 1)
        {
            Column = column;
            Row = row;
            ColumnSpan = columnSpan;
            RowSpan = rowSpan;
            return this;
        }
    }
}
