using IxdeZo.Data;
using UnityEngine;

namespace IxdeZo.Fashion
{
    /// <summary>
    /// Dresses a role's model in its fashion parts (helmet, mask, bracer, weapon, belt, wing,
    /// body). There is no art in this build: each worn part is an empty child object named by its
    /// part and id. FashionType 0 dresses a hero, 1 a monster model (the guild boss).
    /// </summary>
    public class FashionCpt : MonoBehaviour
    {
        public FashionCptData CurFashion;
        public int FashionType;

        private GameObject parts;

        public void SetFashion(FashionCptData fashionData, int fashionType)
        {
            CurFashion = fashionData;
            FashionType = fashionType;
            if (parts != null)
            {
                Destroy(parts);
            }
            parts = new GameObject("Fashion");
            parts.transform.parent = transform;
            AddPart("helmet", fashionData.helmetID);
            AddPart("mask", fashionData.maskID);
            AddPart("bracer", fashionData.bracerID);
            AddPart("weapon", fashionData.weaponID);
            AddPart("belt", fashionData.beltID);
            AddPart("wing", fashionData.wingID);
            AddPart("body", fashionData.bodyID);
        }

        private void AddPart(string part, int id)
        {
            if (id > 0)
            {
                GameObject go = new GameObject(part + "_" + id);
                go.transform.parent = parts.transform;
            }
        }
    }
}
