/*
 * Holds the summary fields of one hero, with several numbers kept as strings, and rebuilds that
 * hero's worn fashion appearance from its serialized fashion list.
 */
using UnityEngine;
using System.Collections.Generic;

using IxdeZo.Data;



namespace IxdeZo
{
    public class HeroBaseData
    {
        public string HeroUUID;

        public string HeroType;

        public string UserHeroId;

        public string UserHeroLevel;

        public string UserHeroPower;

        public string UserHeroName;

        public float Strength;

        public float Agility;

        public float Intelligence;

        public float Spirit;

        public float Stamina;

        public float Luck;

        public bool IsUpgrade;

        public bool IsRevival;

        public string FSData;

        public int BodyId;

        public FashionCptData GetFashionInfo()
        {
            FashionCptData fd = new FashionCptData();

            fd.bodyID = BodyId;

            // FSData is a JSON list of fashion entries; each entry is looked up by id, and its
            // PosId goes into the slot that matches its position.
            List<FashionSaveData> fsd = JsonHelper.JsonToClasses<FashionSaveData>(FSData);

            foreach (var i in fsd)
            {
                FashionInfo fai = Singleton<FashionManager>.Instance.GetFashionById(i.FashionId);

                // Positions other than these six are ignored, and a later entry for the same
                // position overwrites an earlier one.
                switch (fai.FaPosition)
                {
                    case FashionPos.Helmet:
                        fd.helmetID = (fai.PosId);
                        break;
                    case FashionPos.Mask:
                        fd.maskID = fai.PosId;
                        break;
                    case FashionPos.Bracer:
                        fd.bracerID = fai.PosId;
                        break;
                    case FashionPos.Weapon:
                        fd.weaponID = fai.PosId;
                        break;
                    case FashionPos.Belt:
                        fd.beltID = fai.PosId;
                        break;
                    case FashionPos.Wing:
                        fd.wingID = fai.PosId;
                        break;
                }
            }

            return fd;
        }


    }
}
