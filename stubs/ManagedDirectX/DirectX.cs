// Stand-in for Managed DirectX (Microsoft.DirectX): matrix and vector maths, done for real.
namespace Microsoft.DirectX
{
  public struct Vector3
  {
    public float X, Y, Z;
    public static readonly Vector3 Empty = new Vector3();
  }

  public struct Matrix
  {
    public float M11, M12, M13, M14, M21, M22, M23, M24, M31, M32, M33, M34, M41, M42, M43, M44;

    public static Matrix Identity
    {
      get { return new Matrix { M11 = 1, M22 = 1, M33 = 1, M44 = 1 }; }
    }

    public static Matrix Translation(float x, float y, float z)
    {
      Matrix m = Identity;
      m.M41 = x; m.M42 = y; m.M43 = z;
      return m;
    }

    public static Matrix Scaling(float x, float y, float z)
    {
      Matrix m = Identity;
      m.M11 = x; m.M22 = y; m.M33 = z;
      return m;
    }

    public float this[int row, int column]
    {
      get
      {
        switch (row * 4 + column)
        {
          case 0: return M11; case 1: return M12; case 2: return M13; case 3: return M14;
          case 4: return M21; case 5: return M22; case 6: return M23; case 7: return M24;
          case 8: return M31; case 9: return M32; case 10: return M33; case 11: return M34;
          case 12: return M41; case 13: return M42; case 14: return M43; default: return M44;
        }
      }
      set
      {
        switch (row * 4 + column)
        {
          case 0: M11 = value; break; case 1: M12 = value; break; case 2: M13 = value; break; case 3: M14 = value; break;
          case 4: M21 = value; break; case 5: M22 = value; break; case 6: M23 = value; break; case 7: M24 = value; break;
          case 8: M31 = value; break; case 9: M32 = value; break; case 10: M33 = value; break; case 11: M34 = value; break;
          case 12: M41 = value; break; case 13: M42 = value; break; case 14: M43 = value; break; default: M44 = value; break;
        }
      }
    }

    public static Matrix operator *(Matrix a, Matrix b)
    {
      Matrix r = new Matrix();
      for (int i = 0; i < 4; i++)
        for (int j = 0; j < 4; j++)
        {
          float sum = 0;
          for (int k = 0; k < 4; k++) sum += a[i, k] * b[k, j];
          r[i, j] = sum;
        }
      return r;
    }
  }
}
