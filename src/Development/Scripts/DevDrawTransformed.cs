public class DevDrawTransformed
{
}
