namespace TelvaLin.PlayerApp.Data.Domain
{
    /// <summary>
    /// Every metric is nullable, so a value that is absent stays distinct from a real zero. Readers
    /// must check each property on its own, because any subset of them may be missing.
    /// </summary>
    public class TrainingStatistics
    {
        /// <summary>
        /// Média de Intensidade
        /// </summary>
        public double? AverageIntensity { get; set; }
        /// <summary>
        /// Total de treinos
        /// </summary>
        public int? TotalTrainings { get; set; }
        /// <summary>
        /// Frequência Cardía
        /// </summary>
        public double? HeartRate { get; set; }

        /// <summary>
        /// Distancia Percorrida
        /// </summary>
        public double? DistanceTraveled { get; set; }

        /// <summary>
        /// Velocidade média
        /// </summary>
        public double? AverageSpeed { get; set; }

        /// <summary>
        /// Velocidade máxima
        /// </summary>
        public double? HighestSpeed { get; set; }

        /// <summary>
        /// Impulsão Vertical
        /// </summary>
        public double? VerticalImpulsion { get; set; }

        /// <summary>
        /// Velocidade de deslocamento angular
        /// </summary>
        public double? AngularTraverseSpeed { get; set; }

        /// <summary>
        /// Força Espontânea
        /// </summary>
        public double? SpontaneousStrength { get; set; }

        /// <summary>
        /// Potência
        /// </summary>
        public double? Power { get; set; }

        /// <summary>
        /// Aptidão Física
        /// </summary>
        public double? PhysicalAptitude { get; set; }
    }
}
