/*
 * Counts a score up each physics step and shows it next to the stored high score. It writes the
 * score to PlayerPrefs when it beats the persisted value, either when the save flag is set or when
 * any scene unloads.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class ScoreController : MonoBehaviour
{
    const string highScorePref = "highscore";

    public int storedHighscore;

    public Text highScoreText;
    public Text scoreText;

    [Range(0, 1000)]
    public int score;

    public Color scoreColor;
    public Color scoreColorNewHighScore;
    public Color highScoreColor;
    public Color highScoreColorNewHighScore;

    public bool save = false;

    void Awake()
    {
        // Kept past this object's destruction so its own scene's unload still saves, then removed.
        SceneManager.sceneUnloaded += OnSceneUnloading;
    }

    void Start()
    {

        storedHighscore = GetHighScore();

        scoreText.color = scoreColor;
        highScoreText.color = highScoreColor;

        highScoreText.text = "High: " + storedHighscore;

    }

    void FixedUpdate()
    {
        // Tied to the fixed step: at 0.02 s, the score rises by 500 per second.
        score += 10;
        scoreText.text = score.ToString();

        // Compares with the value read in Start or last saved, so once the score is above it the
        // new-highscore text and colours are reapplied every step.
        if (score > storedHighscore)
        {
            highScoreText.text = "New highscore!";
            scoreText.color = scoreColorNewHighScore;
            highScoreText.color = highScoreColorNewHighScore;
        }


        // save is a one-shot request set from outside, cleared after one attempt whether or not
        // anything was written.
        if (save)
        {
            SaveHighScore();
            save = false;
        }
    }

    public int GetHighScore()
    {

        // A missing key counts as 0, so any positive score beats it.
        return PlayerPrefs.HasKey(highScorePref) ? PlayerPrefs.GetInt(highScorePref) : 0;


    }

    public bool SaveHighScore()
    {
        // This local shadows the field, so the check uses the value currently persisted rather
        // than the one shown.
        int storedHighscore = 0;

        if (PlayerPrefs.HasKey(highScorePref))
        {
            storedHighscore = PlayerPrefs.GetInt(highScorePref);
        }

        if (score > storedHighscore)
        {

            PlayerPrefs.SetInt(highScorePref, score);
            PlayerPrefs.Save();
            this.storedHighscore = score;

            return true;
        }

        return false;
    }

    private void OnSceneUnloading(Scene scene)
    {

        SaveHighScore();

        // Unity's == reports a destroyed component as null, and this check is what ends the
        // subscription.
        if (this == null)
        {
            SceneManager.sceneUnloaded -= OnSceneUnloading;
        }
    }
}
