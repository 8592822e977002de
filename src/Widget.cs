using UnityEngine;

public static class Widget
{
    /// <summary>Makes a new object named after the widget type, carrying that widget.</summary>
    public static T Create<T>() where T : Component
    {
        return new GameObject(typeof(T).Name).AddComponent<T>();
    }
}
