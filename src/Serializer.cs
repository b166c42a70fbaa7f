/*
 * Flattens light-probe spherical harmonics to floats and back, and reads a stream into bytes.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Rendering;
using System.IO;

public static class Serializer
{
    public static float[] SerializeSH(SphericalHarmonicsL2[] probes)
    {
        List<float> ListSH = new List<float>();
        // Each probe gives 27 floats, 3 channels times 9 coefficients, in the order DeSerializeSH
        // reads them back.
        for (int i = 0; i < probes.Length; i++)
            for (int j = 0; j < 3; j++)
                for (int m = 0; m < 9; m++)
                    ListSH.Add(probes[i][j, m]);
        return ListSH.ToArray();
    }

    public static SphericalHarmonicsL2[] DeSerializeSH(float[] array)
    {
        int k = 0;
        // Integer division drops leftover floats; for example, 60 floats give 2 probes.
        SphericalHarmonicsL2[] NewArray = new SphericalHarmonicsL2[array.Length / 27];
        for (int i = 0; i < NewArray.Length; i++)
            for (int j = 0; j < 3; j++)
                for (int m = 0; m < 9; m++)
                {
                    NewArray[i][j, m] = array[k];
                    k++;
                }
        return NewArray;
    }

    public static byte[] ToBytes(this Stream input)
    {
        byte[] buffer = new byte[16384];
        using (MemoryStream ms = new MemoryStream())
        {
            int read;
            // Copies in 16 KB chunks until Read returns 0, holding the whole rest of the stream in
            // memory.
            while ((read = input.Read(buffer, 0, buffer.Length)) > 0)
            {
                ms.Write(buffer, 0, read);
            }
            return ms.ToArray();
        }
    }
}
