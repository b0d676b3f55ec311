/*
 * Keeps the player's single User instance in Me, together with the list of hero summaries and the
 * hero currently in play. Creating or selecting a hero copies the template for that hero type and
 * stamps the copy with the given name and UUID. GetUnlockedSlotNum works out from the summaries
 * how many hero slots are open.
 */
using UnityEngine;
using System.Collections.Generic;

using IxdeZo.Data;


namespace IxdeZo
{
    [XLua.Hotfix]
    [XLua.LuaCallCSharp]
    public class User
    {

        public static User Me = new User();

        public List<HeroBaseData> HeroBaseList = new List<HeroBaseData>();

        public string UserId { get; set; }

        public HeroInfo CurHero { get; private set; }


        #region hero related func

        public void CreateNewHero(HeroType type, string userHeroName, string heroUUID)
        {
            // Base data for the type is set before the template is copied, and OnNewDataCreated
            // runs last, once the new hero is in place.
            LocalDataManager.Instance.SetHeroBasedData(type);
            var theHero = HeroManager.Instance.HeroTypeDic[type].GetCopy();
            CurHero = theHero;
            CurHero.UserHeroName = userHeroName;
            CurHero.HeroUUID = heroUUID;
            LocalDataManager.Instance.OnNewDataCreated();
        }

        public void SelectHero(HeroType type, string userHeroName, string heroUUID)
        {
            var theHero = HeroManager.Instance.HeroTypeDic[type].GetCopy();
            CurHero = theHero;
            CurHero.UserHeroName = userHeroName;
            CurHero.HeroUUID = heroUUID;
            Debug.Log("UUID is = " + heroUUID);
            // Unlike CreateNewHero, this sets base data after the copy and runs no new-data step.
            LocalDataManager.Instance.SetHeroBasedData(theHero.HeroType);
        }

        #endregion hero related func


        public int GetUnlockedSlotNum()
        {
            // One slot is always open, and each of the three loops below adds at most one, so the
            // result is between 1 and 4. For one hero at level 25 and another with IsRevival set,
            // the result is 1 + 1 + 0 + 1 = 3.
            var result = 1;

            foreach (var heroBaseData in HeroBaseList)
            {
                // UserHeroLevel is text, so int.Parse throws if it does not hold a number.
                if (int.Parse(heroBaseData.UserHeroLevel) >= 20 || heroBaseData.IsUpgrade)
                {
                    result++;
                    break;
                }
            }

            foreach (var heroBaseData in HeroBaseList)
            {
                if (heroBaseData.IsUpgrade)
                {
                    result++;
                    break;
                }
            }

            foreach (var heroBaseData in HeroBaseList)
            {
                if (heroBaseData.IsRevival)
                {
                    result++;
                    break;
                }
            }

            return result;
        }
    }
}
