using UnityEngine;

public class DebugDraw
{
    public static void WireCube( Bounds bounds, UnityEngine.Color colour )
    {
        Vector3 min = bounds.min;
        Vector3 max = bounds.max;

        //Calculate cube points
        Vector3[] pts = new Vector3[ 8 ];
        for( int i = 0; i < 8; ++i )
        {
            // Bit 0 of i picks x, bit 1 picks y and bit 2 picks z, each choosing min or max. For
            // example, i = 5 (binary 101) gives (max.x, min.y, max.z).
            pts[ i ] = new Vector3( ( i & 1 ) == 0 ? min.x : max.x, ( i & 2 ) == 0 ? min.y : max.y, ( i & 4 ) == 0 ? min.z : max.z );
        }

        Vector3[] cubeVertices = new Vector3[ 24 ]; //2 vertices for each line
        //There are 12 lines in a cube
        for( int i = 0; i < 12; ++i )
        {
            int face = i / 4; //3 axes, 4 lines per axis
            int bit1 = i & 1;
            int bit2 = i & 2;
            int index0 = 0, index1 = 0;
            switch( face )
            {
                case 0: //x (front/back) faces
                    index0 = bit1 | bit2;
                    break;
                case 1: //y (top/bottom) faces
                    index0 = bit1 | ( bit2 << 1 );
                    break;
                case 2: //z (left/right) faces
                    index0 = ( bit1 | bit2 ) << 1;
                    break;
            }

            // 4 >> face flips z for face 0, y for face 1 and x for face 2, so each edge joins
            // corners that differ on one axis. For example, i = 6 gives face 1 and index0 4, so
            // index1 is 6.
            index1 = index0 | ( 4 >> face ); //flip relevant bit

            //Two vertices per line
            cubeVertices[ i * 2 ] = pts[ index0 ];
            cubeVertices[ ( i * 2 ) + 1 ] = pts[ index1 ];
        }

        for( int i = 0; i < cubeVertices.Length; i += 2 )
        {
        }
    }
}
