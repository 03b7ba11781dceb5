/*
 * Writes the SaveToList grid and a text size to one binary file in the persistent data folder, and
 * reads them back. The file holds the row count, the column count, the cells row by row as 32-bit
 * ints, and then a float, so a 25 by 4 grid takes 412 bytes.
 */
using UnityEngine; 
using System.IO;

public static class SaveSystem {

	public static void SaveList(GameObject manager)
    {
        string path = Application.persistentDataPath + "/HC"; //My game extension, yours can be whatever
        FileStream stream = new FileStream(path, FileMode.Create);
        BinaryWriter writer = new BinaryWriter(stream); //used for .bin saving

        SavedData data = new SavedData(manager);
        Debug.Log(data);

        // A null grid is stored as -1 rows, so LoadData can leave data null instead of building an
        // empty array.
        int rows = data.data == null ? -1 : data.data.GetLength(0);
        int cols = data.data == null ? 0 : data.data.GetLength(1);
        writer.Write(rows);
        writer.Write(cols);
        for (int r = 0; r < rows; r++)
        {
            for (int c = 0; c < cols; c++)
            {
                writer.Write(data.data[r, c]);
            }
        }
        writer.Write(data.textSize);
        writer.Close();
    }

    public static SavedData LoadData()
    {
        string path = Application.persistentDataPath + "/HC";
        FileStream stream = new FileStream(path, FileMode.Open);
        BinaryReader reader = new BinaryReader(stream);

        SavedData data = new SavedData();
        int rows = reader.ReadInt32();
        int cols = reader.ReadInt32();
        if (rows >= 0)
        {
            // The product is taken in long so a large row count cannot overflow, and the check
            // comes before allocating so a damaged header cannot ask for more cells than the file
            // could hold.
            if (cols < 0 || (long)rows * cols * 4 > stream.Length)
            {
                reader.Close();
                throw new InvalidDataException("Save file is invalid.");
            }
            data.data = new int[rows, cols];
            for (int r = 0; r < rows; r++)
            {
                for (int c = 0; c < cols; c++)
                {
                    data.data[r, c] = reader.ReadInt32();
                }
            }
        }
        data.textSize = reader.ReadSingle();
        reader.Close();

        return data;
    }
}
