// Stands in for DevExpress (the column and row collections of DevExpress.Utils.Layout.TablePanel).
using System;
using System.Collections.ObjectModel;

namespace DevExpress.Utils.Layout
{
    public class TablePanelEntityCollection : Collection<TablePanelEntity>
    {
        private readonly Action<TablePanelEntity> Added;

        internal TablePanelEntityCollection(Action<TablePanelEntity> Added)
        {
            this.Added = Added;
        }

        public void AddRange(TablePanelEntity[] Entities)
        {
            foreach (TablePanelEntity entity in Entities)
            {
                Add(entity);
            }
        }

        protected override void InsertItem(int index, TablePanelEntity item)
        {
            base.InsertItem(index, item);
            Added(item);
        }
    }
}
