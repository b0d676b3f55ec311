using System.Collections.Generic;
using FensaVel.UI;
using UnityEngine;

namespace IxdeZo.UI
{
    /// <summary>
    /// Row of star sprites: CreateStar replaces the row with that many copies of the "star" child,
    /// which itself stays hidden as the template.
    /// </summary>
    public class PetStarHelper : MonoBehaviour
    {
        /// <summary>
        /// Distance between the centres of two neighbouring stars.
        /// </summary>
        public float starSpacing = 30;

        GameObject starTemplate;
        List<GameObject> stars = new List<GameObject>();

        void Awake()
        {
            starTemplate = MMUIHelper.FindDeepChild(gameObject, "star").gameObject;
            starTemplate.SetActive(false);
        }

        public void CreateStar(int num)
        {
            for (int i = 0; i < stars.Count; i++)
            {
                GameObject.Destroy(stars[i]);
            }
            stars.Clear();
            for (int i = 0; i < num; i++)
            {
                GameObject star = GameObject.Instantiate(starTemplate) as GameObject;
                star.transform.parent = transform;
                star.transform.localScale = Vector3.one;
                // The row is centred on this object; e.g. 3 stars sit at -30, 0 and 30.
                star.transform.localPosition = new Vector3((i - (num - 1) / 2f) * starSpacing, 0, 0);
                star.SetActive(true);
                stars.Add(star);
            }
        }
    }
}
