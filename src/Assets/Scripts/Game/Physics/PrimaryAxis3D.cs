public enum PrimaryAxis3D
{
  X = 0,
  Y = 1,
  Z = 2
}
