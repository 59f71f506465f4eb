using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using UnityEngine;

/// <summary>
/// Each highScoresN array holds the sixteen level scores of route N; they are public so
/// XmlSerializer writes them.
/// </summary>
public class ScoreDataSerializer
{
  public int[] highScores0 = new int[16];
  public int[] highScores1 = new int[16];
  public int[] highScores2 = new int[16];
  public int[] highScores3 = new int[16];
  /// <summary>
  /// Private, so XmlSerializer leaves it out of the file.
  /// </summary>
  private string directorySeparator;
  
  /// <summary>
  /// An unknown path gives 0; a level outside 0 to 15 throws IndexOutOfRangeException.
  /// </summary>
  public int GetScore (int path, int level)
    {
      switch (path)
      {
        case 0:
          return highScores0[level];
        case 1:
          return highScores1[level];
        case 2:
          return highScores2[level];
        case 3:
          return highScores3[level];
        default:
          return 0;
      }
    }

  /// <summary>
  /// An unknown path is ignored, and the result is always 0.
  /// </summary>
  public int SetScore (int path, int level, int score)
  {
    switch (path)
    {
      case 0:
        highScores0[level] = score;
        break;
      case 1:
        highScores1[level] = score;
        break;
      case 2:
        highScores2[level] = score;
        break;
      case 3:
        highScores3[level] = score;
        break;
    }
    return 0;
  }

    
  public void SaveScoresData(string filename) //Serializes above data members to XML; called after game is over.
    {
        // The macOS editor and player and the Windows player use "/", every other platform the
        // system's own separator.
        if (Application.platform.Equals(RuntimePlatform.OSXEditor) || Application.platform.Equals(RuntimePlatform.OSXPlayer) || Application.platform.Equals(RuntimePlatform.WindowsPlayer))
        {
            directorySeparator = "/";
        }
        else
        {
            directorySeparator = Path.DirectorySeparatorChar.ToString();
        }

        // File.Create overwrites any existing file of the same name.
        Stream saveFile = File.Create(Application.dataPath + directorySeparator + filename);
        try
        {
            XmlSerializer serializer = new XmlSerializer(typeof(ScoreDataSerializer)); //create the serializer, a stream is needed as a parameter
            serializer.Serialize(saveFile, this);//Create the XML file, named filename, containging the serialized score data
        }
        finally
        {
            saveFile.Close();//close the stream, also when serializing fails
        }
    }

  public ScoreDataSerializer LoadScoresData(string filename)
  {
    if (Application.platform.Equals(RuntimePlatform.OSXEditor) || Application.platform.Equals(RuntimePlatform.OSXPlayer) || Application.platform.Equals(RuntimePlatform.WindowsPlayer))
    {
      directorySeparator = "/";
    }
    else
    {
      directorySeparator = Path.DirectorySeparatorChar.ToString();
    }
    // The loaded object is returned; the fields of this instance stay unchanged.
    if (File.Exists(Application.dataPath + directorySeparator + filename))
    {//If the savefile exists, open it and deserialize it into data members.
      Stream loadFile = File.OpenRead(Application.dataPath + directorySeparator + filename);
      try
      {
        XmlSerializer deserializer = new XmlSerializer(typeof(ScoreDataSerializer));
        ScoreDataSerializer loaded = (ScoreDataSerializer)deserializer.Deserialize(XmlReader.Create(loadFile));//This will update everything to be the same as the object that was serialized.
        return loaded;
      }
      finally
      {
        loadFile.Close();//also when the file cannot be read
      }
    }
    else
    {//otherwise create a file containing the default variable values
      // With no file, the current values of this instance become the default file and are then
      // read back.
      Stream saveFile = File.Create(Application.dataPath + directorySeparator + filename);
      try
      {
        XmlSerializer serializer = new XmlSerializer(typeof(ScoreDataSerializer)); //create the serializer, a stream is needed as a parameter
        serializer.Serialize(saveFile, this);//Create the XML file, named filename, containging the serialized data (default)
      }
      finally
      {
        saveFile.Close();//close the stream, also when serializing fails
      }
            
            Stream loadFile = File.OpenRead(Application.dataPath + directorySeparator + filename);
            XmlSerializer deserializer = new XmlSerializer(typeof(ScoreDataSerializer));
            ScoreDataSerializer loaded = (ScoreDataSerializer)deserializer.Deserialize(XmlReader.Create(loadFile));
            loadFile.Close();
            return loaded;
        }
        }
        }
