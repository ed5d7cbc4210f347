-- Gauges are now drawn by sensor type category (02).
DROP TABLE [Gauge];
