// Stands in for DevExpress (DevExpress.XtraPivotGrid.PivotGridFieldCollection): the fields of a pivot grid.
using System;
using System.Collections.ObjectModel;

namespace DevExpress.XtraPivotGrid
{
    public class PivotGridFieldCollection : Collection<PivotGridField>
    {
        private readonly Action Changed;

        internal PivotGridFieldCollection(Action Changed)
        {
            this.Changed = Changed;
        }

        public void AddRange(PivotGridField[] Fields)
        {
            foreach (PivotGridField field in Fields)
            {
                base.InsertItem(Count, field);
            }
            Changed();
        }

        protected override void InsertItem(int index, PivotGridField item)
        {
            base.InsertItem(index, item);
            Changed();
        }
    }
}
