// Stands in for DevExpress (DevExpress.XtraEditors.Repository.RepositoryItemCollection): the editors a grid's columns use.
using System;
using System.Collections.ObjectModel;

namespace DevExpress.XtraEditors.Repository
{
    public class RepositoryItemCollection : Collection<RepositoryItem>
    {
        /// <summary>
        /// Adds a new item for the editor named ("CheckEdit", "TextEdit", ...) and returns it.
        /// </summary>
        public RepositoryItem Add(string EditorName)
        {
            Type type = typeof(RepositoryItem).Assembly.GetType("DevExpress.XtraEditors.Repository.RepositoryItem" + EditorName);
            if (type == null || !typeof(RepositoryItem).IsAssignableFrom(type))
            {
                throw new ArgumentException(string.Format("No editor is named {0}.", EditorName), "EditorName");
            }
            RepositoryItem item = (RepositoryItem)Activator.CreateInstance(type);
            Add(item);
            return item;
        }

        public void AddRange(RepositoryItem[] Items)
        {
            foreach (RepositoryItem item in Items)
            {
                Add(item);
            }
        }
    }
}
