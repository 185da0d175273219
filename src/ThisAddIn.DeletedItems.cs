namespace CalreNex
{
    using Microsoft.Office.Interop.MSProject;
    using System;
    using System.Collections.Generic;
    using System.Linq;

    public partial class ThisAddIn
    {
        /// <summary>
        /// This function will purge deleted items from the argument supplied.
        /// </summary>
        /// <param name="guid">The MS Project file UUID.</param>
        /// <param name="lst">The List of DeletedItem items to clear.</param>
        /// <remarks>Usually invoked on Synchronize.</remarks>
        public void ClearDeletedItems(string guid, List<DeletedItem> lst)
        {
            for (int i = lst.Count - 1; i >= 0; i--)
            {
                if (lst[i].ProjectID.Equals(guid))
                {
                    lst.RemoveAt(i);
                }
            }

            Common.GarbageCollection();
        }

        /// <summary>
        /// This function will return a specific count of a certain deleted item type.
        /// </summary>
        /// <param name="guid">The MS Project file UUID.</param>
        /// <param name="lst">The List of DeletedItem items to count.</param>
        /// <param name="type">The type of item to count.</param>
        public int DeletedItemCount(string guid, List<DeletedItem> lst, DeletedItem.DeletedItemTypeEnum type)
        {
            int ct = 0;

            foreach (DeletedItem di in lst)
            {
                if (di.ProjectID.Equals(guid) && di.Type.Equals(type))
                {
                    ct += 1;
                }
            }

            Common.GarbageCollection();
            return ct;
        }
    }
}
