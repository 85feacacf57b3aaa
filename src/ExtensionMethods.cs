using System.Linq;
using UnityEngine;

public static class ExtensionMethods
{
    // Finds the scene's object of type T (a component type or an interface one implements).
    public static T GetObjectOfType<T>(this MonoBehaviour caller) where T : class
    {
        return Object.FindObjectsOfType(typeof(Component)).OfType<T>().FirstOrDefault();
    }

    // The same position on another depth layer.
    public static Vector3 OnLayer(this Vector3 position, float z)
    {
        return new Vector3(position.x, position.y, z);
    }

    public static Vector3 RoundPlacementFour(this Vector3 position)
    {
        return Helpers.RoundPlacementFour(position);
    }

    public static void SetZ(this Transform transform, float z)
    {
        transform.position = transform.position.OnLayer(z);
    }

    public static void SetSpriteTo(this tk2dSprite sprite, string spriteName)
    {
        sprite.SetSprite(sprite.GetSpriteIdByName(spriteName));
    }

    public static void SetText(this tk2dTextMesh textMesh, string text)
    {
        textMesh.text = text;
        textMesh.Commit();
    }

    public static void SetText(this tk2dTextMesh textMesh, int number)
    {
        textMesh.SetText(number.ToString());
    }
}
