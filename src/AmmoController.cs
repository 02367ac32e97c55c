/*
 * Tracks one weapon's magazine: shoot takes one round from currentAmmo and reload refills it to
 * totalAmmo, with textures and game objects kept for display and muzzle effects.
 */
using UnityEngine;

[System.Serializable]
public class AmmoController {
	
	
	public string name;
	private int totalAmmo;
	private int currentAmmo;
	private Texture2D ammoBG;
	public GameObject gobject;
	public GameObject gunFire;
	public Texture2D thumb;
	

	public AmmoController(string _name, int _totalAmmo, Texture2D _ammoBG, GameObject _gobject, Texture2D _thumb) {
		name = _name;
		// Starts with a full magazine.
		totalAmmo = currentAmmo = _totalAmmo;
		ammoBG = _ammoBG;
		gobject = _gobject;
		thumb = _thumb;
	}
	
	public void addGunfire(GameObject _gunFire) {
		gunFire = _gunFire;
	}
	
	public int getCurrent() {
		return currentAmmo;
	}
	
	public int getTotal() {
		return totalAmmo;
	}
	
	public void reload() {
		currentAmmo = totalAmmo;
	}
	
	/// <summary>
	/// Not clamped: each call subtracts one even at zero, so firing on an empty magazine drives the
	/// count below zero.
	/// </summary>
	public void shoot() {
		currentAmmo--;
	}
	
	public Texture2D getBG() {
		return ammoBG;
	}
	
}
