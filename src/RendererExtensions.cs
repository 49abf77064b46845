/*
 * Tests whether a renderer's world-space bounding box intersects a camera's view frustum.
 */
using UnityEngine;

// 判断渲染节点是否在视角内
public static class RendererExtensions
{

    public static bool IsVisibleFrom(this Renderer renderer, Camera camera)
    {
        Plane[] planes = GeometryUtility.CalculateFrustumPlanes(camera);
        return GeometryUtility.TestPlanesAABB(planes, renderer.bounds);
    }


}
