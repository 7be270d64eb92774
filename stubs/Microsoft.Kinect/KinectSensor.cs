// Stand-in for the Kinect for Windows SDK v1.8 (Microsoft.Kinect), which no registry serves and
// which drives a device. It holds only the members that MainWindow calls. No sensor can be
// attached to it: KinectSensors is always empty and no frame is ever made, so the program takes
// its own path for a missing Kinect (the ErrorKinect notice, then manual mode).
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Microsoft.Kinect
{
    public sealed class KinectSensor
    {
        /// <summary>
        /// The attached sensors: none, since the stand-in reaches no device.
        /// </summary>
        public static ReadOnlyCollection<KinectSensor> KinectSensors { get; } = new ReadOnlyCollection<KinectSensor>(new List<KinectSensor>());

        private KinectSensor()
        {
        }

        public SkeletonStream SkeletonStream { get; } = new SkeletonStream();

        public ColorImageStream ColorStream { get; } = new ColorImageStream();

        public event EventHandler<ColorImageFrameReadyEventArgs> ColorFrameReady;

        public event EventHandler<SkeletonFrameReadyEventArgs> SkeletonFrameReady;

        public void Start()
        {
        }

        public void Stop()
        {
        }
    }

    public sealed class SkeletonStream
    {
        public void Enable()
        {
        }
    }

    public sealed class ColorImageStream
    {
        public void Enable()
        {
        }
    }

    public sealed class ColorImageFrameReadyEventArgs : EventArgs
    {
        /// <summary>
        /// The frame of this event, or null when it is no longer there, as for every event here.
        /// </summary>
        public ColorImageFrame OpenColorImageFrame()
        {
            return null;
        }
    }

    public sealed class SkeletonFrameReadyEventArgs : EventArgs
    {
        /// <summary>
        /// The frame of this event, or null when it is no longer there, as for every event here.
        /// </summary>
        public SkeletonFrame OpenSkeletonFrame()
        {
            return null;
        }
    }

    public sealed class ColorImageFrame : IDisposable
    {
        private readonly byte[] pixelData = new byte[0];

        public int PixelDataLength { get { return pixelData.Length; } }

        public int Width { get; }

        public int Height { get; }

        public int BytesPerPixel { get; }

        public void CopyPixelDataTo(byte[] pixelData)
        {
            Array.Copy(this.pixelData, pixelData, this.pixelData.Length);
        }

        public void Dispose()
        {
        }
    }

    public sealed class SkeletonFrame : IDisposable
    {
        private readonly Skeleton[] skeletons = new Skeleton[0];

        public int SkeletonArrayLength { get { return skeletons.Length; } }

        public void CopySkeletonDataTo(Skeleton[] skeletonData)
        {
            Array.Copy(skeletons, skeletonData, skeletons.Length);
        }

        public void Dispose()
        {
        }
    }

    public class Skeleton
    {
        public SkeletonTrackingState TrackingState { get; }

        public FrameEdges ClippedEdges { get; }

        public IDictionary<JointType, Joint> Joints { get; } = new Dictionary<JointType, Joint>();
    }

    public struct Joint
    {
        public SkeletonPoint Position { get; }
    }

    public struct SkeletonPoint
    {
        public float X { get; }

        public float Y { get; }

        public float Z { get; }
    }

    public enum SkeletonTrackingState
    {
        NotTracked,
        PositionOnly,
        Tracked
    }

    public enum JointType
    {
        HandLeft,
        HandRight
    }

    [Flags]
    public enum FrameEdges
    {
        None = 0,
        Right = 1,
        Left = 2,
        Top = 4,
        Bottom = 8
    }
}
