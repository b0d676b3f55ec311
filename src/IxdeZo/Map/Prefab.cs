using System;

namespace IxdeZo.Map
{
    /// <summary>
    /// Names the prefab a map component is made from, and its folder.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class Prefab : Attribute
    {
        public string Name;
        public string Folder;

        public Prefab(string name, string folder)
        {
            Name = name;
            Folder = folder;
        }
    }
}
