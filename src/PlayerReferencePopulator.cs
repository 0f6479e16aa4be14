/*
 * Points fog, scene-player, water and global environment components at the player object in
 * Instance and at its active camera when PopulateReferences is called. Instance and its child
 * PlayerCameraManager, with an ActiveCamera, must therefore be set up first. Fog, scene player and
 * water are each skipped when unassigned, while the global settings are written on every call.
 */
using Aura2API;
using UnityEngine;
using Gaia;
using Suimono.Core;

namespace BrireLor {
	public class PlayerReferencePopulator : MonoBehaviour {

		public GameObject Instance;
		public GaiaScenePlayer GaiaPlayer;
		public GameObject FogDataObject;
		public FogVolumePriority FogPriority;
		public FogVolume FogVolume;
		public GaiaGlobal GaiaGlobalSettings;
		public SuimonoModule WaterModule;
		// Use this for initialization
		void Start() {

		}

		// Update is called once per frame
		void Update() {

		}
		public void PopulateReferences() {
			if (FogDataObject!=null) {
				// Fog and the global settings take the first Camera found under the active camera,
				// while the water module takes the active camera's first child transform.
				FogDataObject.GetComponent<FogVolumeData>().GameCamera = Instance.GetComponentInChildren<PlayerCameraManager>().ActiveCamera.GetComponentInChildren<Camera>();
				FogPriority.GameCamera = Instance.GetComponentInChildren<PlayerCameraManager>().ActiveCamera.GetComponentInChildren<Camera>();
			}
			if (FogVolume!=null) {
				FogVolume.AssignCamera();
			}
			if (GaiaPlayer != null) {
				// The scene player is parented to Instance and then placed at world position zero,
				// not at Instance's position.
				GaiaPlayer.transform.parent = Instance.transform;
				GaiaPlayer.transform.position = Vector3.zero;
			}
			if (WaterModule != null) {
				WaterModule.setTrack = Instance.transform;
				WaterModule.setCamera = Instance.GetComponentInChildren<PlayerCameraManager>().ActiveCamera.transform.GetChild(0);
				WaterModule.mainCamera = Instance.GetComponentInChildren<PlayerCameraManager>().ActiveCamera.transform.GetChild(0);
				WaterModule.manualCamera = Instance.GetComponentInChildren<PlayerCameraManager>().ActiveCamera.transform.GetChild(0);
			}
			GaiaGlobalSettings.m_mainCamera = Instance.GetComponentInChildren<PlayerCameraManager>().ActiveCamera.GetComponentInChildren<Camera>();
		}
	}
}
