/*
 * Keeps a list of vehicle objects and a parallel list of their controllers, which must match index
 * for index. It also tracks the selected index. SelectVehicle records the choice and aims the
 * camera at it. GameStart turns off every vehicle and controller, then turns on only the selected
 * one.
 */
using System.Collections.Generic;
using UnityEngine;
using System;


public class VehicleManager : MonoBehaviour
{
    public RCCCamManager1 ManageCamera;
    public List<GameObject> vehicles;
	public List<RCCCarControllerV2> VehicleRef;
	public int vehicleNum;
	public int m_currentVehicleIdx ;

	public virtual void Awake()
	{
        GC.Collect();
	}
	public void GameStart()
	{
        // An index out of range leaves every vehicle as it is.
        if (m_currentVehicleIdx >= 0 && m_currentVehicleIdx < vehicles.Count)
        {
            foreach (RCCCarControllerV2 g in VehicleRef)
            {
                g.enabled = false;
            }
            foreach (GameObject g in vehicles)
            {
                g.SetActive(false);
            }
            vehicles[m_currentVehicleIdx].SetActive(true);
            ManageCamera.target = vehicles[m_currentVehicleIdx].transform;
            VehicleRef[m_currentVehicleIdx].enabled = true;
        }
	}

	/// <summary>
	/// Indexes at or past the end are ignored entirely; a negative index skips the camera and
	/// controller but is still stored. Other vehicles are not disabled here.
	/// </summary>
	public void SelectVehicle( int vehicleIdx )
	{
        if (vehicleIdx >= vehicles.Count)
        {
            return;
        }

		if ( vehicleIdx >= 0 ) {
			
			ManageCamera.target = vehicles[vehicleIdx].transform;
			VehicleRef[vehicleIdx].enabled = true;
		}

		m_currentVehicleIdx = vehicleIdx;
	}
}
