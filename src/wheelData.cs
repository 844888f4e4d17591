// The type of carController's unused wheels array.
public class wheelData {
}
