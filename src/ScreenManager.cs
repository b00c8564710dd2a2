/*
 * Switches the visible area between map, track, training and race by toggling scene objects,
 * turning clicks on the track canvas on or off, and telling the track, race or gym managers to
 * show, set up or clear. GotoLocation first turns off the 3D track camera and the race object and
 * clears the race; the chosen Goto method then turns on what that location needs and records it in
 * activeLocation, which the snail countdown reads.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScreenManager : MonoBehaviour {

    [SerializeField] private GameObject track3dCamera;
    [SerializeField] private GameObject trackCanvas;
    [SerializeField] private GameObject trackItemsRoot;
    [SerializeField] private GameObject mapScreen;
    [SerializeField] private GameObject raceObj;
    [SerializeField] private GameObject gymObj;

    [SerializeField] private GameObject menuBar;

    [SerializeField] private GraphicRaycaster trackCanvasRaycaster;

    public Location activeLocation { get; private set; }

    /// <summary>
    /// The scene starts on the track with gym and race hidden; neither is set up until its location
    /// is chosen.
    /// </summary>
    private void Awake() {
        gymObj.SetActive(false);
        raceObj.SetActive(false);

        activeLocation = Location.Track;
    }

    public void GotoLocation(Location loc) {
        track3dCamera.SetActive(false);
        raceObj.SetActive(false);

        // The race is cleared on every switch, including a switch to the race itself, before
        // GotoRace sets it up again.
        Core_Race.RaceManager.Clear();

        // A value the switch does not handle leaves only the shared steps above applied, with
        // activeLocation unchanged.
        switch (loc) {
            case Location.Map:
                GotoMap();
                break;

            case Location.Race:
                GotoRace();
                break;

            case Location.Training:
                GotoTraining();
                break;

            case Location.Track:
                GotoTrack();
                break;
        }
    }

    private void GotoMap() {
        mapScreen.SetActive(true);
        menuBar.SetActive(true);

        gymObj.SetActive(false);
        raceObj.SetActive(false);

        // The map keeps the track canvas clickable, unlike training and race.
        trackCanvasRaycaster.enabled = true;

        Core_Track.TrackManager.HideCharacters();

        activeLocation = Location.Map;
    }

    private void GotoTrack() {
        track3dCamera.SetActive(true);
        menuBar.SetActive(true);

        mapScreen.SetActive(false);
        gymObj.SetActive(false);

        // Only the track switch turns the track canvas on; the other locations leave it as it was.
        trackCanvas.SetActive(true);

        trackCanvasRaycaster.enabled = true;

        Core_Track.TrackManager.ShowCharacters();

        activeLocation = Location.Track;
    }


    private void GotoTraining() {
        mapScreen.SetActive(false);

        menuBar.SetActive(false);

        gymObj.SetActive(true);

        // Disabling the raycaster stops the track canvas's UI from receiving pointer events while
        // the gym is shown, without hiding that canvas.
        trackCanvasRaycaster.enabled = false;

        Core_Gym.GymManager.Setup();

        activeLocation = Location.Training;
    }

    private void GotoRace() {
        mapScreen.SetActive(false);

        menuBar.SetActive(false);

        raceObj.SetActive(true);

        trackCanvasRaycaster.enabled = false;

        Core_Race.RaceManager.Setup();

        activeLocation = Location.Race;
    }
}
