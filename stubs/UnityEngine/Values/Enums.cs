// Stand-in for Unity's enums the game names (UnityEngine): platforms, device kinds, texture settings, GUI scaling.
namespace UnityEngine
{
    public enum RuntimePlatform
    {
        WindowsPlayer = 2,
        IPhonePlayer = 8,
        Android = 11
    }

    public enum DeviceType
    {
    }

    public enum FilterMode
    {
        Point,
        Bilinear
    }

    public enum TextureFormat
    {
        RGB24 = 3
    }

    public enum ScaleMode
    {
        StretchToFill,
        ScaleAndCrop
    }
}
