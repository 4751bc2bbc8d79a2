/*
 * Reads and writes XML files under Application.persistentDataPath through the DataHandle
 * singleton, using XmlSerializer for typed data. GenerateFileFromBase can seed a file from a
 * TextAsset resource, which LoadData then reads, while LoadDataFromResources deserializes the
 * bundled asset directly. LoadData, LoadDataFromResources, GenerateFileFromBase and isFileExist
 * append ".xml" to the name, but SaveData uses the name exactly as given, so
 * SaveData("SavedLevel.xml", x) and LoadData("SavedLevel") reach the same file.
 */
using System.IO;
using System.Xml.Serialization;
using UnityEngine;

public class DataHandle : Singleton<DataHandle>
{
    // Start is called before the first frame update
    void Start()
    {

    }


    public void SaveData<T>(string fileName, T saveContent)
    {
        string path = Application.persistentDataPath + "/" + fileName;


        
        if (File.Exists(path))
        {
            Debug.Log(path + " already exists.(Savefile)");
        }
        else
        {
            
          
            Debug.Log(path);
            // tạo 1 file mới khi file chưa tồn tại
             StreamWriter writer = File.CreateText(path);
           
             Debug.Log("File not exists, create one");
             writer.Close();
        }
        // FileMode.Create truncates whatever the file held, including the empty file just created,
        // so each save replaces the whole content rather than appending to it.
        using (var stream = new FileStream(path, FileMode.Create))
        {
            var serializer = new XmlSerializer(typeof(T));
            serializer.Serialize(stream, saveContent);
            Debug.Log("save");

            stream.Close();


        }
    }
    public T LoadData<T>(string fileName)
    {
        string path = Application.persistentDataPath + "/" + fileName+ ".xml";


        var serializer = new XmlSerializer(typeof(T));
        // The missing-file check only logs. The open below still runs, and FileMode.Open throws
        // FileNotFoundException, so callers should check isFileExist first.
        if (File.Exists(path) == false)
        {
            Debug.Log("" + path + " file not exists.(loadfile)");
        }
        using (var stream = new FileStream(path, FileMode.Open))
        {

            var result = (T)serializer.Deserialize(stream);
            
            stream.Close();

            return result;
           

        }

    }
    public T LoadDataFromResources<T>(string fileName)
    {
        string path = Application.persistentDataPath + "/" + fileName+".xml";


        var serializer = new XmlSerializer(typeof(T));
        if (File.Exists(path) == false)
        {
            Debug.Log("" + path + " file not exists.(loadfile)");
        }
        // The XML comes from the TextAsset named fileName in a Resources folder, without
        // extension; the persistent path above is only used in the log. If no such asset exists,
        // the as-cast yields null and reading text throws NullReferenceException.
        TextAsset textFile = Resources.Load(fileName) as TextAsset;
        string data = textFile.text;

        using (StringReader reader = new StringReader(data))
        {
            var result = (T)serializer.Deserialize(reader);

            reader.Close();

            return result;
        }

    }


    public void GenerateFileFromBase(string fileNameAsset)
    {
        string path = Application.persistentDataPath + "/" + fileNameAsset + ".xml";



        // An existing file is returned from early with its content kept. Only a missing file is
        // created and then filled with the asset's full text.
        if (File.Exists(path))
        {
            Debug.Log(path + " already exists.(genarate file)");
            return;
        }
        else
        {
            Debug.Log(path);
            // tạo 1 file mới khi file chưa tồn tại
            StreamWriter writer = File.CreateText(path);
            Debug.Log("File not exists, create one");
            writer.Close();
        }
        TextAsset textFile = Resources.Load(fileNameAsset) as TextAsset;
        string data = textFile.text;
        File.WriteAllText(path, data);


    }

    public bool isFileExist(string fileName)
    {
        string path = Application.persistentDataPath + "/" + fileName + ".xml";



        // Returns true only when the ".xml" file is present at the persistent path.
        if (File.Exists(path) == false)
        {
            Debug.Log("file " + path + " is exist");
            return false;
        }
        Debug.Log("file " + path + " is not exist");
        return true;
    }
}
