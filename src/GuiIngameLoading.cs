/*
 * Declares an empty GUI screen whose constructor only calls the base Gui constructor.
 */
using UnityEngine;
using Stores;

public class GuiIngameLoading : Gui {

	public GuiIngameLoading() : base()
	{

	}
}
