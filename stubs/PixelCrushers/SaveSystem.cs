// Stand-in for the Pixel Crushers Save System: a slot records the active scene's name in
// PlayerPrefs, and loading a slot loads that scene.
using UnityEngine;
using UnityEngine.SceneManagement;

namespace PixelCrushers
{
    public static class SaveSystem
    {
        public static void SaveToSlot(int slotNumber)
        {
            PlayerPrefs.SetString("SaveSystem_" + slotNumber, SceneManager.GetActiveScene().name);
        }

        public static bool HasSavedGameInSlot(int slotNumber)
        {
            return PlayerPrefs.HasKey("SaveSystem_" + slotNumber);
        }

        public static void LoadFromSlot(int slotNumber)
        {
            SceneManager.LoadScene(PlayerPrefs.GetString("SaveSystem_" + slotNumber));
        }
    }
}
