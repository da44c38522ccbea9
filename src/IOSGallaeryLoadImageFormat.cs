/*
 * Enumerates the two image formats for loading images, PNG and JPEG.
 */
using UnityEngine;


public enum IOSGallaeryLoadImageFormat
{
    PNG,
    JPEG
}
