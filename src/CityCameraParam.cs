/*
 * Stores serializable zoom limits and a default zoom, plus the camera state that Initilize
 * captures.
 */
using UnityEngine;
using System;

[Serializable]
public class CityCameraParam
{
    [UniName("允许的最大放大倍数")]
    public float maxZoom = 3;
    [UniName("允许的最小缩小倍数")]
    public float minZoom = 0.3f;
    [UniName("默认缩放倍数")]
    public float defaultZoom = 1;

    Camera camera;
    Transform camTransform;

    Vector3 initPostion;
    float deltaVal;
    public void Initilize(Camera cam, Vector3 initPos)
    {
        camera = cam;
        camTransform = camera.transform;
        initPostion = initPos;
        // This is the height per unit of zoom: a start y of 10 with a defaultZoom of 1 gives 10.
        deltaVal = initPostion.y / defaultZoom;        
    }

    public void UpdateZoom(float delta)
    {
       
    }
}
