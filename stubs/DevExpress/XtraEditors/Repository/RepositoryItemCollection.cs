// Stands in for DevExpress (DevExpress.XtraEditors.Repository.RepositoryItemCollection): the editors a grid's columns use.
using System.Collections.ObjectModel;

namespace DevExpress.XtraEditors.Repository
{
    public class RepositoryItemCollection : Collection<RepositoryItem>
    {
        public void AddRange(RepositoryItem[] Items)
        {
            foreach (RepositoryItem item in Items)
            {
                Add(item);
            }
        }
    }
}
