/*
 * Adds two helpers: an in-place random shuffle for any List, and a check whether a Transform's
 * position lies strictly inside a camera's viewport and in front of it.
 */
using System.Collections.Generic;
using UnityEngine;

public static class ExtensionMethods
{
    public static void Shuffle<T>( this List<T> list )
    {
        var count = list.Count;
        while( count > 1 )
        {
            count--;
            // Integer Random.Range excludes its max, so count + 1 lets an element keep its place.
            var next = Random.Range( 0, count + 1 );
            var tmp = list[next];
            list[next] = list[count];
            list[count] = tmp;
        }
    }

    public static bool IsWithinViewport( this Transform transform, Camera cam ) {
        Vector3 viewPos = cam.WorldToViewportPoint( transform.position );

        return viewPos.x > 0 && viewPos.x < 1 && viewPos.y > 0 && viewPos.y < 1 && viewPos.z > 0;
    }
}
