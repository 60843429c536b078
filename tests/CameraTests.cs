/*
 * Checks the camera helpers at a fixed screen size. Each sizing case sets Screen's size, makes a
 * camera, adds the sizing component and steps the engine once before reading orthographicSize. The
 * last case asks IsWithinViewport about points ahead of and behind a fresh camera.
 */
using GarleLin;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class CameraTests : EngineTest
    {
        [Fact]
        public void PixelDensityCameraSizesViewToPixelsPerUnit()
        {
            // Unity's orthographicSize is half the view height in world units, so 6.4 on a
            // 1280-pixel screen means 100 pixels per unit.
            Screen.height = 1280;
            var cam = Make<Camera>();
            cam.gameObject.AddComponent<PixelDensityCamera>();
            EngineHost.Step();
            Assert.Equal(6.4f, cam.orthographicSize, 3);
        }

        [Theory]
        [InlineData(768, 1024, ScreenOrientation.Portrait, 4.8f)]        // 4:3, target width 720
        [InlineData(768, 1024, ScreenOrientation.LandscapeLeft, 7.6f)]   // 4:3, target width 1140
        [InlineData(1080, 1920, ScreenOrientation.Portrait, 5.69f)]      // target width 640
        [InlineData(1080, 1920, ScreenOrientation.LandscapeLeft, 8.535f)] // target width 960
        public void ScaleWidthCameraFitsHeightToTargetWidth(int width, int height, ScreenOrientation orientation, float size)
        {
            Screen.width = width;
            Screen.height = height;
            var cam = Make<Camera>();
            var scaler = cam.gameObject.AddComponent<ScaleWidthCamera>();
            scaler.orientation = orientation;
            // With a target width of 1 the expected size depends only on screen and orientation,
            // and the same screen gives a larger size in landscape.
            scaler.targetWidth = 1;
            EngineHost.Step();
            Assert.Equal(size, cam.orthographicSize, 3);
        }

        [Theory]
        [InlineData(0f, 0f, 10f, true)]    // ahead, centred
        [InlineData(100f, 0f, 10f, false)] // ahead, off to the side
        [InlineData(0f, 0f, -10f, false)]  // behind the camera
        public void IsWithinViewportNeedsPointAheadAndInsideView(float x, float y, float z, bool expected)
        {
            var cam = Make<Camera>();
            var target = new GameObject("Target").transform;
            target.position = new Vector3(x, y, z);
            Assert.Equal(expected, target.IsWithinViewport(cam));
        }
    }
}
