using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// Keeps music playing across scene loads and, in the stereo level, fades two panned tracks.
/// </summary>
public class MusicManager : MonoBehaviour
{
    [Range(0.0f, 1.0f)]         //para comparar o crossFade com a porcentagem de divisão da tela do background dinâmico
    public float crossFade = 0.0f;
    public AudioClip[] levelMusicManagerArray;       

    private AudioSource leftTrack;
    private AudioSource rightTrack;
    private AudioSource percussionAndBassTrack;
    private LevelManager levelManager;
    private ScreenSplitter screenSplitter;

    private void Awake()
    { 
        //encontrando script em outro objeto
        levelManager = FindObjectOfType<LevelManager>(); 

        //fazer com que o gameObject não se destrua quando a cena muda, sendo assim a música não se reseta.
        DontDestroyOnLoad(gameObject);

        //criando o audioSource atraves do scrip
        leftTrack = gameObject.AddComponent<AudioSource>();
        rightTrack = gameObject.AddComponent<AudioSource>();
        percussionAndBassTrack = gameObject.AddComponent<AudioSource>();
    }

    /// <summary>
    /// Build indices set the music: 1 plays a single track, 2 plays three stereo tracks, 3 plays
    /// one centred track.
    /// </summary>
    private void OnLevelWasLoaded(int level)
    {
        //case 1: nivel um, com música mono
        if(level == 1)
        {
            leftTrack.clip = levelMusicManagerArray[0];
            leftTrack.loop = true;
            leftTrack.Play();
        }
        //case 2: nivel dois, com múisca estéreo
        if (level == 2)
        {
            // Once a splitter is found, Update starts driving the crossfade; in other scenes it
            // stays null.
            screenSplitter = FindObjectOfType<ScreenSplitter>(); 

            //atribuindo os sons com base no array criado nas configurações da unity
            leftTrack.clip = levelMusicManagerArray[1];
            rightTrack.clip = levelMusicManagerArray[2];
            percussionAndBassTrack.clip = levelMusicManagerArray[3];

            //settando a panoramica de cada audioSource
            leftTrack.panStereo = -1f;
            rightTrack.panStereo = 1f;
            percussionAndBassTrack.panStereo = 0f;

            //setando o volume de cada musica
            leftTrack.volume = 0.5f;
            rightTrack.volume = 0.5f;
            percussionAndBassTrack.volume = 0.5f;

            //settando cada audioSource para loop
            leftTrack.loop = true;
            rightTrack.loop = true;
            percussionAndBassTrack.loop = true;

            //dando play em cada track individualmente
            leftTrack.Play();
            rightTrack.Play();
            percussionAndBassTrack.Play();
        }
        if(level == 3){
            //parando os audioSources não utilizados
            rightTrack.Stop();
            percussionAndBassTrack.Stop();

            // Needs at least six clips; index 5 is the level 3 track and index 4 is the menu
            // track.
            leftTrack.clip = levelMusicManagerArray[5];
            //reseta a panoramica
            leftTrack.panStereo = 0f;
            leftTrack.loop = true;
            //muda o volume da esquerda para mono novamente
            leftTrack.volume = 1f;
            leftTrack.Play();
        }
    }

    // Start is called before the first frame update
    void Start()
    {     
        //setando a musica a tocar primeiro na cena do menu
        leftTrack.clip = levelMusicManagerArray[4];
        leftTrack.Play();

        levelManager.loadLevel(30f, "MainMenu");
    }

    // Update is called once per frame
    void Update()
    {
        // Without a splitter nothing is changed, so the volumes from OnLevelWasLoaded remain.
        if(screenSplitter == null)
        {
            return;
        }
        //pega o valor de crossFade na tela e usa ele para setar o volume no render do audioSource
        crossFade = screenSplitter.screenSplitRatio;
        leftTrack.volume = crossFade;  
        rightTrack.volume = 1 - crossFade;

        //não tem necessidade para o percussionAndBassTrack

        float leftPan = crossFade - 1;                  //primeiro calcula o pan
        leftPan = Mathf.Clamp(leftPan, -1.0f, 0.0f);
        leftTrack.panStereo = leftPan;                 //depois grava o pan calculado  

        float rightPan = crossFade;
        rightPan = Mathf.Clamp(rightPan, 0.0f, 1.0f);
        rightTrack.panStereo = rightPan;
    }

    public void ChangeVolume(float volume){
        AudioListener.volume = volume;
    }
}
