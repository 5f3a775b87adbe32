using System;
using System.Collections.Generic;
using System.Security.Permissions;
using System.Runtime.InteropServices;

namespace MELVANIA
{
    /// <summary>
    /// Defines a mine mesh.  A mine mesh consists of one (or more) airways
    /// that all relate to the ring iteration, or circuit.  A mine my have
    /// any number of meshes.
    /// </summary>
    public class Mesh : IDisposable
    {
        public int Number;
        public List<MeshEntry> MeshList;   // Stores the airway numbers and direction marker (+/-)
                                           // for the airways in the specific mesh
        public int MeshListCount;  // The number of airways in the mesh list

        public double AccumulatedNVP;

        #region IDisposable Methods
        /// <summary>
        /// The list is created up front so entries can be added at once. The other assignments
        /// repeat the field defaults.
        /// </summary>
        public Mesh()
        {
            MeshList = new List<MeshEntry>();
            Number = 0;
            MeshListCount = 0;
            AccumulatedNVP = 0;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Clearing empties the list object, so other holders of the same MeshList see it empty
        /// too.
        /// </summary>
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                //*** dispose of any managed resources.
                if (MeshList != null)
                    MeshList.Clear();
                var disposableListMesh = MeshList as IDisposable;
                if (disposableListMesh != null)
                    disposableListMesh.Dispose();
            }
        }
        #endregion
    }
}
