namespace StandIn { public static class Frames { } }
