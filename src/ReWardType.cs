public enum ReWardType { BALL, GEM, KILL_ROW }
