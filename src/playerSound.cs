/*
 * Plays two CRI Atom cues from joystick buttons through the legacy Input system. Button 0 plays
 * the roll cue, and buttons 3 and 15 both play the shoot cue, each press restarting its player.
 */
using UnityEngine;
using CriWare;

public class playerSound : MonoBehaviour
{
    private CriAtomExPlayer rollPlayer;
    private CriAtomExPlayer shootPlayer;
    [SerializeField] private CriWare.Assets.CriAtomCueReference rollCue;
    [SerializeField] private CriWare.Assets.CriAtomCueReference shootCue;

    // Start is called before the first frame update
    void Start()
    {
        // Each cue has its own player, so restarting one leaves the other playing.
        rollPlayer = new CriWare.CriAtomExPlayer();
        shootPlayer = new CriWare.CriAtomExPlayer();
        Debug.Log("CriAtomExPlayer準備");
    }

    // Update is called once per frame
    void Update()
    {
        // GetKeyDown is true only on the frame the button goes down, so holding the button plays
        // the cue once.
        if(Input.GetKeyDown(KeyCode.JoystickButton0) == true)
        {
            Debug.Log("test_Right");
            rollPlayer.Stop();
            rollPlayer.SetCue(rollCue.AcbAsset.Handle, rollCue.CueId);
            rollPlayer.Start();
        }
        if (Input.GetKeyDown(KeyCode.JoystickButton3) == true)
        {
            Debug.Log("test_Left");
            shootPlayer.Stop();
            shootPlayer.SetCue(shootCue.AcbAsset.Handle, shootCue.CueId);
            shootPlayer.Start();
        }
        if (Input.GetKeyDown(KeyCode.JoystickButton15) == true)
        {
            Debug.Log("test");
            shootPlayer.Stop();
            shootPlayer.SetCue(shootCue.AcbAsset.Handle, shootCue.CueId);
            shootPlayer.Start();
        }
    }
}
