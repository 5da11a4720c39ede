/*
 * Invisible UI graphic: clearing its mesh leaves nothing drawn, only a rect that raycasts can hit.
 */
using UnityEngine;
using UnityEngine.UI;

public class EmptyRacasty : MaskableGraphic
{
    protected EmptyRacasty()
    {
        base.useLegacyMeshGeneration = false;
    }

    protected override void OnPopulateMesh(VertexHelper vh)
    {
        vh.Clear();
    }
}
