/*
 * Declares a window type on MMUIBaseWindow that adds no members of its own.
 */
using UnityEngine;

using FensaVel;
using FensaVel.UI;

namespace IxdeZo.UI
{
    public class CommonChestDetailPopup : MMUIBaseWindow 
	{
    }
}
