// Stand-in for the boundary editor tool's runtime component (a level-design plugin): plain, it keeps its
// list and places nothing. Holds only what src calls.
using System.Collections.Generic;
using UnityEngine;

namespace BoundaryEditorTools.Runtime
{
    public class BoundaryBehavior : MonoBehaviour
    {
        public List<GameObject> scenePrefabs = new List<GameObject>();

        public void PlacePrefabs()
        {
        }
    }
}
