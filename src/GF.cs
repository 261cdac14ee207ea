/*
 * Declares GF as a subclass of GuiReceiver that adds no members of its own.
 */
using UnityEngine;

public class GF : GuiReceiver {
}
