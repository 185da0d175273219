namespace CalreNex
{
    /// <summary>
    /// A linked item deleted from the plan since the last synchronization: a task (ditTask) or a
    /// resource (ditResource) with its id in ID1 and ID2 empty, or an assignment (ditAssignment)
    /// with the task id in ID1 and the resource id in ID2.
    /// </summary>
    public class DeletedItem
    {
        public enum DeletedItemTypeEnum
        {
            ditUNKNOWN = 0,
            ditAssignment,
            ditResource,
            ditTask
        }

        public DeletedItem(string ProjectID, string ID1, string ID2, int UniqueID, DeletedItemTypeEnum Type)
        {
            this.ProjectID = ProjectID;
            this.ID1 = ID1;
            this.ID2 = ID2;
            this.UniqueID = UniqueID;
            this.Type = Type;
        }

        public string ProjectID { get; private set; }
        public string ID1 { get; private set; }
        public string ID2 { get; private set; }
        public int UniqueID { get; private set; }
        public DeletedItemTypeEnum Type { get; private set; }
    }
}
