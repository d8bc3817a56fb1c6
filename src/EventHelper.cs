using System;

namespace ChequebookManager
{
    /// <summary>
    /// Tells every listener that an entity was created or changed. The sender of
    /// EntityChanged is the entity type, so each listener can pick the changes it cares for.
    /// </summary>
    public static class EventHelper
    {
        public enum EntityTypes
        {
            Checkbook,
            Payee,
            Template
        }

        public static event EventHandler EntityChanged;

        public static void OnEntityChanged(EntityTypes entityType, EventArgs e)
        {
            if (EntityChanged != null)
                EntityChanged(entityType, e);
        }
    }
}
