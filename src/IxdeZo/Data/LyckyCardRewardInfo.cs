/*
 * Declares a class in the IxdeZo.Data namespace that holds no members.
 */
using UnityEngine;
using FensaVel;
using LitJson;


namespace IxdeZo.Data
{
    public class LyckyCardRewardInfo
    {

    }
}
