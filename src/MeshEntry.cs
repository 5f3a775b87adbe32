using System;
using System.Security.Permissions;
using System.Runtime.ExceptionServices;

namespace MELVANIA
{
    /// <summary>
    /// Contains information about a mesh entry in the simulation.
    /// </summary>
    [Serializable]
    public class MeshEntry
    {
        /// <summary>
        /// Index of the airway belonging to line of airways which make up a mesh in the network simulation. 
        /// This is used to track characteristics during the simulation.
        /// </summary>
        public int AirwayIndex;
        
        /// <summary>
        /// The original direction of flow for the specified airway in the mesh.
        /// </summary>
        public int FlowDirection;
    }
}
