/*
 * Layers instrument tracks one at a time. Each UpdateMusicInfo call raises AumentarIdInstrumento,
 * and for values 1 to 6 it loops audiosG at that value minus one while fading its mixer parameter
 * up over two seconds. audiosG and Audio are indexed in step with that counter. Update samples the
 * first source's playback time so that a fading-in track can be aligned to it. UIManager calls
 * UpdateMusicInfo at the start of every option round.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;
public class MusicManagerPrueba: MonoBehaviour

{
    public AudioClip[] clipsAudio;

    public AudioSource[] audiosG;

    public AudioMixerGroup[] Audio;

    /// <summary>
    /// From 0, the first UpdateMusicInfo makes this 1, which selects the VolumePiano case.
    /// </summary>
    public int AumentarIdInstrumento;
    private float TiempoActualCancion;
    public static MusicManagerPrueba _instance;

    private void Awake()
    {
        // Every Awake overwrites _instance, so the last instance to wake is the one used.
        _instance = this;
    }

    public void UpdateAudio()
    {
        // Values outside 1 to 6 match no case and play nothing.
        switch (AumentarIdInstrumento)
        {

            //PIano
            case 1:
                {
                   audiosG[AumentarIdInstrumento-1].Play();
                    StartCoroutine(FadeMusic("VolumePiano", 2));
                    audiosG[AumentarIdInstrumento-1].loop  = true;
                    break;
                }
            //violin
            case 2:
                {
                    audiosG[AumentarIdInstrumento - 1].Play();
                    StartCoroutine(FadeMusic("VolumeViolin", 2));
                    audiosG[AumentarIdInstrumento - 1].loop = true;
                    break;
                }
            //Violin2
            case 3:
                {
                    audiosG[AumentarIdInstrumento - 1].Play();
                    StartCoroutine(FadeMusic("VolumeViolin2", 2));
                    audiosG[AumentarIdInstrumento - 1].loop = true;
                    break;
                }
            //Violade
            case 4:
                {
                    audiosG[AumentarIdInstrumento - 1].Play();
                    StartCoroutine(FadeMusic("VolumeViola", 2));
                    audiosG[AumentarIdInstrumento - 1].loop = true;
                    break;
                }

            //Cello
            case 5:
                {
                    audiosG[AumentarIdInstrumento - 1].Play();
                    StartCoroutine(FadeMusic("VolumeCello", 2));
                    audiosG[AumentarIdInstrumento - 1].loop = true;
                    break;
                }
            //ContraBaso
            case 6:
                {
                    audiosG[AumentarIdInstrumento - 1].Play();
                    StartCoroutine(FadeMusic("VolumeContraBass", 2));
                    audiosG[AumentarIdInstrumento - 1].loop = true;
                    break;
                }
        }
        

        //Funcion que Guarda el Tiempo en Segundo De la Cancion y De El Loop
    }
    private void Update()
    {
        // Reads audiosG[0] every frame, so audiosG needs at least one source even before any track
        // plays.
        TiempoActualCancion = audiosG[0].time;
    }
        public void UpdateMusicInfo()
    {
        
        AddIdInstrument();
        UpdateAudio();
    }
    public void MuteAudio(string Volumen)
    {
        // Sets -80 dB on the mixer of Audio[AumentarIdInstrumento - 1], so the counter must be at
        // least 1.
        Audio[AumentarIdInstrumento - 1].audioMixer.SetFloat(Volumen,-80);
    }

    public void TurnOnAudio(string Volumen)
    {
        Audio[AumentarIdInstrumento - 1].audioMixer.SetFloat(Volumen, -0.3f);
    }
    public void AddIdInstrument()
    {
        AumentarIdInstrumento++;
    }

    /// <summary>
    /// Lerps the named parameter from -80 to -0.3 dB over Tiempo seconds, one step per frame; with
    /// Tiempo 2 and Count 1 it sets -40.15. The index is read every frame, so raising it mid-fade
    /// redirects the remaining steps.
    /// </summary>
    IEnumerator FadeMusic(string VolumenFade, int Tiempo)
    {
      
        float Count = 0 ;
        float Volumen = -80;
        float VolumenInicial = -80;
        while (Count < Tiempo)
        {
         
            Volumen = Mathf.Lerp(VolumenInicial, -0.3f, Count / Tiempo);
            Audio[AumentarIdInstrumento - 1].audioMixer.SetFloat(VolumenFade, Volumen);
            
            Count += Time.deltaTime;
            yield return null;

                                    

        }
        // Jumps the new track to the time cached from audiosG[0], which keeps the layers in sync.
        audiosG[AumentarIdInstrumento-1].time = TiempoActualCancion;
        Audio[AumentarIdInstrumento - 1].audioMixer.SetFloat(VolumenFade, Volumen);
    }
}
