/*
 * At start, calls PlacePrefabs on each boundary here or in active children whose scenePrefabs list
 * is empty, leaving filled ones alone.
 */
using UnityEngine;
using BoundaryEditorTools.Runtime;


public class BoundaryPrefabController : MonoBehaviour
{
    BoundaryBehavior[] boundaries;
	private void Start( )
	{
        boundaries = GetComponentsInChildren<BoundaryBehavior>( );

        for(int i = 0; i < boundaries.Length; ++i)
        {
            if(boundaries[ i ].scenePrefabs.Count == 0)
            {
                boundaries[ i ].PlacePrefabs( );
            }
        }
	}
}
