/*
 * Finds a band in an image region that stands out in brightness by scanning each pixel row for a
 * brightness peak and averaging the rows' widest peaks into a position, angle and width. It also
 * runs point-snapping requests on one shared BackgroundWorker. AddTask queues a request in
 * PendingTasks and starts the worker. The worker moves each request's root point onto the best
 * matching root colour near it, then moves the request into CompletedTasks. ProgressChanged drains
 * CompletedTasks and raises the main form's root-data event for each request. Both lists are
 * static and shared between the worker thread and its caller, so each use takes that list's lock.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading;
using System.Linq;
using System.Drawing;
using RootSnap.Data;
using RootSnap.Utilities.Classes.Graphics;
using System.Windows.Forms;

namespace RootSnap.Utilities.RootDetection.GradientDistribution
{
    /// <summary>
    /// Holds only static members, so the blur object, the source image and the task queues are one
    /// set for the whole process.
    /// </summary>
    public class GradientDistribution
    {
        /// <summary>
        /// One blur instance serves every call; CalcGradientPeakStats overwrites its Radius before
        /// each use.
        /// </summary>
        private static GaussianBlur blurAlgorithm = new GaussianBlur(1);
        /// <summary>
        /// Read by the worker for the sample clip and the known root colours, so it must be set
        /// before a task runs; an exception while reading it only drops that request.
        /// </summary>
        public static Bitmap SourceImage = null;
        /// <summary>
        /// Requests waiting for the worker; the head stays in the list while it is processed and is
        /// removed afterwards.
        /// </summary>
        public static List<TaskRequest> PendingTasks = new List<TaskRequest>();
        /// <summary>
        /// Finished requests, filled by the worker and emptied by TaskManager_ProgressChanged.
        /// </summary>
        public static List<TaskRequest> CompletedTasks = new List<TaskRequest>();
        /// <summary>
        /// Created lazily by StartBackgroundTasks; it stays null until the first call there.
        /// </summary>
        public static System.ComponentModel.BackgroundWorker TaskManager = null;

        /// <summary>
        /// For each pixel from index 1 on, grows a run left and right while neighbours stay close
        /// to that pixel in colour and brightness. It keeps the pixel as a peak centre when both
        /// sides grew and it is the extreme of its run. Index 0 is never a centre. An empty row
        /// makes the first Average call throw.
        /// </summary>
        static List<Peak> findPeaks(int[] aColorARGBs)
        {
            // A neighbour joins the run only if its colour distance to the centre lies strictly
            // between these two, or is exactly 0.
            double MinimumDistance = 0.5;
            double MaximumDistance = 50;
            List<Peak> peaks = new List<Peak>();

            // The row's mean brightness decides, per centre, whether a dark or a light peak is
            // being looked for.
            float AverageBrightness = aColorARGBs.Average(x => Color.FromArgb(x).GetBrightness());

            float CurrentColorBrightness = Color.FromArgb(aColorARGBs[0]).GetBrightness();
            for (int startPosition = 1; startPosition < aColorARGBs.Length; startPosition++)
            {
                int
                    start = startPosition,
                    end = startPosition;

                bool
                    found = false,
                    firstIsDarker = false;

                float
                    startValue,
                    endValue;

                float
                    currentValue = Color.FromArgb(aColorARGBs[startPosition]).GetBrightness();

                // A centre below the row mean is treated as a dark peak; any other centre is
                // treated as a light one.
                firstIsDarker = currentValue < AverageBrightness;
                CurrentColorBrightness = currentValue;

                double highestEuclidean = 0;

                // The left run also stops at a brightness jump. For a dark centre of brightness
                // 0.4, a neighbour below 0.38 ends it. For a light centre, a neighbour above 0.42
                // ends it.
                while (start - 1 > -1)
                {
                    if (firstIsDarker)
                    {
                        if (Color.FromArgb(aColorARGBs[start - 1]).GetBrightness() < (currentValue * 0.95)) break;
                    }
                    else
                    {
                        if (Color.FromArgb(aColorARGBs[start - 1]).GetBrightness() > (currentValue * 1.05)) break;
                    }
                    double euclidean;

                    euclidean = GraphicsUtil.GetEuclideanNumberForColor(Color.FromArgb(aColorARGBs[start - 1]), Color.FromArgb(aColorARGBs[startPosition]));

                    // Distances must not fall as the run grows. With distances 3, 5, 4 the run
                    // takes the first two and stops at 4. A distance of 0 always extends the run
                    // and resets the bar to 0. A distance of 0.3 ends it.
                    if (
                                (euclidean >= highestEuclidean && euclidean < MaximumDistance && euclidean > MinimumDistance) || euclidean == 0
                       )
                    {

                        highestEuclidean = euclidean;
                        start--;
                    }
                    else
                    {
                        break;
                    }
                }
                highestEuclidean = 0;
                // The right run uses the same rules, starting again from a zero bar.
                while (end + 1 < aColorARGBs.Count())
                {
                    if (firstIsDarker)
                    {
                        if (Color.FromArgb(aColorARGBs[end + 1]).GetBrightness() < (currentValue * 0.95)) break;
                    }
                    else
                    {
                        if (Color.FromArgb(aColorARGBs[end + 1]).GetBrightness() > (currentValue * 1.05)) break;
                    }
                    double euclidean;

                    euclidean = GraphicsUtil.GetEuclideanNumberForColor(Color.FromArgb(aColorARGBs[end + 1]), Color.FromArgb(aColorARGBs[startPosition]));

                    if (
                                (euclidean >= highestEuclidean && euclidean < MaximumDistance && euclidean > MinimumDistance) || euclidean == 0
                       )
                    {
                        highestEuclidean = euclidean;
                        end++;
                    }
                    else
                    {
                        break;
                    }
                }

                // A centre needs at least one accepted neighbour on each side, so a peak spans at
                // least three pixels.
                if (start != startPosition && end != startPosition)
                {
                    // Each side runs from the centre's neighbour to its outer end, without the centre.
                    startValue = aColorARGBs.Skip(startPosition + 1).Take(end - startPosition).Min(x => Color.FromArgb(x).GetBrightness());
                    endValue = aColorARGBs.Skip(start).Take(startPosition - start).Min(x => Color.FromArgb(x).GetBrightness());
                    // A dark peak needs every pixel on both sides brighter than the centre. A
                    // light peak needs at least one dimmer pixel on each side.
                    found = (firstIsDarker && endValue > currentValue && startValue > currentValue) ||
                        (!firstIsDarker && endValue < currentValue && startValue < currentValue);
                    if (found)
                    {
                        List<float> StartDistances = new List<float>();
                        int[] startValues = aColorARGBs.Skip(start).Take(startPosition - start).ToArray();
                        foreach (int v in startValues)
                        {
                            StartDistances.Add((float)GraphicsUtil.GetEuclideanNumberForColor(Color.FromArgb(v), Color.FromArgb(aColorARGBs[startPosition])));
                        }

                        List<float> EndDistances = new List<float>();
                        int[] endValues = aColorARGBs.Skip(startPosition + 1).Take(end - startPosition).ToArray();
                        foreach (int v in endValues)
                        {
                            EndDistances.Add((float)GraphicsUtil.GetEuclideanNumberForColor(Color.FromArgb(v), Color.FromArgb(aColorARGBs[startPosition])));
                        }

                        // The spread of colour distances is taken per side, and the two results
                        // are combined into the one value the peak carries.
                        float startPositionStandardDeviation = MathUtil.MeanStandardDeviation(StartDistances.ToArray());
                        float endPositionStandardDeviation = MathUtil.MeanStandardDeviation(EndDistances.ToArray());
                        float standardDeviation = MathUtil.MeanStandardDeviation(new float[] { startPositionStandardDeviation, endPositionStandardDeviation });

                        peaks.Add(new Peak(firstIsDarker, start, startPosition, end, standardDeviation, aColorARGBs[startPosition]));
                    }
                }
            }

            // Distinct compares peaks through Peak.Equals, on their Start, Center and End.
            List<Peak> uniquePeaks = new List<Peak>(peaks.Distinct().ToArray());

            return uniquePeaks;
        }

        /// <summary>
        /// Optionally blurs the image, then keeps the widest peak of each row when it is wider than
        /// 6 pixels. It filters those rows for colour and spread outliers and averages the
        /// survivors in the upper and lower halves. It returns null when too few rows carry a peak,
        /// or when either half ends up empty.
        /// </summary>
        private static GradientPeakStats CalcGradientPeakStats(Bitmap aOriginalImage, int aBlurRadius)
        {
            GradientPeakStats bestResult = null;

            Bitmap blurredOriginal = null;

            // A radius of 0 or less uses the image as given, without a blurred copy.
            if (aBlurRadius > 0)
            {
                blurAlgorithm.Radius = aBlurRadius;
                blurredOriginal = blurAlgorithm.ProcessImage(aOriginalImage);
            }
            else
            {
                blurredOriginal = aOriginalImage;
            }


            List<Peak> residualPeaks = new List<Peak>();
            List<int> pixelRow = new List<int>();
            // Pixels are read one at a time with GetPixel and passed to findPeaks as ARGB
            // integers, row by row.
            for (int y = 0; y < blurredOriginal.Height; y++)
            {
                pixelRow.Clear();

                for (int x = 0; x < blurredOriginal.Width; x++)
                {

                    Color currentColor = blurredOriginal.GetPixel(x, y);
                    pixelRow.Add(currentColor.ToArgb());
                }

                int[] arrayPixelRow = pixelRow.ToArray();
                List<Peak> peaks = findPeaks(arrayPixelRow);

                if (peaks.Count > 0)
                {
                    Peak bestPeak = peaks[0];
                    foreach (Peak p in peaks)
                    {
                        Peak currentPeak = p;
                        // The strict comparison keeps the first of several equally wide peaks.
                        if ((currentPeak.End - currentPeak.Start) > (bestPeak.End - bestPeak.Start))
                        {
                            bestPeak = currentPeak;
                        }
                    }
                    float length = (bestPeak.End - bestPeak.Start);
                    bestPeak.Y = y;

                    // Rows whose best peak spans 6 pixels or fewer add nothing.
                    if (length > 6)
                    {
                        residualPeaks.Add(bestPeak);
                    }
                }
            }

            // More than half the rows must carry a kept peak; a 40-row image needs at least 21.
            if (residualPeaks.Count > (blurredOriginal.Height * 0.5))
            {
                // The colour is averaged channel by channel, and the deviation is kept unrounded.
                int averageColor = Color.FromArgb((int)residualPeaks.Average(x => Color.FromArgb(x.PeakColorARGB).R), (int)residualPeaks.Average(x => Color.FromArgb(x.PeakColorARGB).G), (int)residualPeaks.Average(x => Color.FromArgb(x.PeakColorARGB).B)).ToArgb();
                float averageStandardDeviation = residualPeaks.Average(x => x.StandardDeviation);

                List<double> distancesFromAverageColor = new List<double>();
                foreach (Peak currentPeak in residualPeaks)
                {
                    distancesFromAverageColor.Add(GraphicsUtil.GetEuclideanNumberForColor(Color.FromArgb(averageColor), Color.FromArgb(currentPeak.PeakColorARGB)));
                }
                // The mean distance of the peak colours from their average colour sets the band
                // used below.
                double averageEuclideanDistance = distancesFromAverageColor.Average();

                // Clean the outliers
                List<Peak> Peaks = new List<Peak>();

                foreach (Peak currentPeak in residualPeaks)
                {

                    double distance = GraphicsUtil.GetEuclideanNumberForColor(Color.FromArgb(averageColor), Color.FromArgb(currentPeak.PeakColorARGB));

                    // A peak survives only if its colour distance lies within 0.75 to 1.25 times
                    // the mean distance and its spread within 0.8 to 1.2 times the mean spread.
                    // When every peak has exactly the average colour, all distances are 0 and none
                    // survives.
                    if ((distance > averageEuclideanDistance * 0.75 && distance < averageEuclideanDistance * 1.25))
                    {
                        if (
                            (currentPeak.StandardDeviation > averageStandardDeviation * 0.8 &&
                            currentPeak.StandardDeviation < averageStandardDeviation * 1.2))
                        {
                            Peaks.Add(currentPeak);
                        }
                    }
                }

                List<PointF> pointsOnLeftEdge = new List<PointF>();
                List<PointF> pointsOnRightEdge = new List<PointF>();
                List<float> peakCenters = new List<float>();
                List<float> peakRows = new List<float>();

                foreach (Peak currentPeak in Peaks)
                {
                    Peak p = currentPeak;
                    // Checks how far the centre sits from the run's midpoint, measured against the
                    // run's width, and keeps the peak only below 0.5.
                    if (MathUtil.MeanStandardDeviation(
                        new float[]{p.Center-p.Start,
                            (p.End-p.Start)/2
                        }) / (p.End - p.Start) < 0.5)
                    {
                        // Rows above the middle feed the top average and rows below it feed the
                        // bottom average. With an even height, the exact middle row, such as row
                        // 20 of 40, goes to neither list but still counts toward the centre
                        // average.
                        if (p.Y < blurredOriginal.Height * 0.5)
                        {
                            pointsOnLeftEdge.Add(new PointF(p.Center, p.Y));
                        }
                        else if (p.Y > blurredOriginal.Height * 0.5)
                        {
                            pointsOnRightEdge.Add(new PointF(p.Center, p.Y));
                        }
                        peakCenters.Add(p.Center);
                        peakRows.Add(p.Y);
                    }
                }

                // The angle needs one point from each half, so a band seen in only one half gives
                // no result.
                if (pointsOnLeftEdge.Count > 0 && pointsOnRightEdge.Count > 0)
                {
                    PointF averageTopAndBottomCenterPoint = new PointF(pointsOnLeftEdge.Average(x => x.X), pointsOnLeftEdge.Average(x => x.Y));
                    PointF averageTopAndBottomPoint = new PointF(pointsOnRightEdge.Average(x => x.X), pointsOnRightEdge.Average(x => x.Y));
                    PointF averageCenterPoint = new PointF(peakCenters.Average(), peakRows.Average());                   

                    // The diameter averages the widths of all filtered peaks, not only those that
                    // passed the centre check. Confidence combines the spread of the centre
                    // columns with that of the rows, and GetBestGradientData treats a lower value
                    // as better.
                    bestResult = new GradientPeakStats(aOriginalImage.Size, aBlurRadius, averageTopAndBottomCenterPoint, averageCenterPoint, averageTopAndBottomPoint, GeometryUtil.XYToDegrees(averageTopAndBottomCenterPoint, averageTopAndBottomPoint), Peaks.Average(x => x.End - x.Start), MathUtil.MeanStandardDeviation(new float[] { MathUtil.MeanStandardDeviation(peakCenters.ToArray()), MathUtil.MeanStandardDeviation(peakRows.ToArray()) }));
                }
            }

            return bestResult;
        }

        /// <summary>
        /// Evaluates the image at a blur radius of 5 and wraps the lowest-confidence result in a
        /// GradientPeakData. It returns null when that evaluation finds nothing.
        /// </summary>
        private static GradientPeakData GetBestGradientData(Bitmap aOriginalImage)
        {
            GradientPeakData bestResult = null;

            List<GradientPeakStats> Results = new List<GradientPeakStats>();

            // Only one radius is tried, so Results holds at most this one entry.
            GradientPeakStats Result = CalcGradientPeakStats(aOriginalImage, 5);
            if (Result != null)
            {
                Results.Add(Result);
                if (Results.Count > 0)
                {
                    float bestBlurConfidence = 0f;

                    bestResult = new GradientPeakData();
                    // We should get the lowest (best) confidence, so lets calculate the minimum
                    bestBlurConfidence = (float)Results.Min(x => x.Confidence);

                    // Lets get the Blur Radius of the best blur confidence
                    bestResult.Stats = Results.Find(x => x.Confidence == bestBlurConfidence);
                    // BlurRadius receives the chosen entry's position in Results, which with one
                    // entry is 0.
                    bestResult.BlurRadius = Results.IndexOf(bestResult.Stats);
                }
            }

            return bestResult;
        }

        /// <summary>
        /// Clips the region of the given size at the given location out of the source image and
        /// analyses it. The elapsed wall-clock time is recorded on the result.
        /// </summary>
        public static GradientPeakData GetGradientPeakData(Bitmap aSourceImage, PointF aLocation, Size aOriginalSize)
        {
            long StartTicks = DateTime.Now.Ticks;
            Bitmap originalImage = GraphicsUtil.getBitmapClip(aSourceImage, aOriginalSize, aLocation);
            GradientPeakData bestResult = GetBestGradientData(originalImage);

            if (bestResult != null)
            {
                // The duration is set in milliseconds and only when a result exists; a null result
                // is returned as is.
                bestResult.CalculationDuration = TimeSpan.FromTicks(DateTime.Now.Ticks - StartTicks).TotalMilliseconds;
            }
            return bestResult;
        }

        /// <summary>
        /// Queues a request and makes sure the worker is running, so callers need no separate start
        /// call.
        /// </summary>
        public static void AddTask(TaskRequest aRequest)
        {
            // The queue is shared with the worker thread, so every use of it takes its lock.
            lock (PendingTasks) PendingTasks.Add(aRequest);
            StartBackgroundTasks();
        }
        /// <summary>
        /// Removing a request that is not queued changes nothing. Once the queue is empty, the
        /// worker is stopped and the call waits for it.
        /// </summary>
        public static void RemoveTask(TaskRequest aRequest)
        {
            lock (PendingTasks)
            {
                if (PendingTasks.IndexOf(aRequest) > -1)
                {
                    PendingTasks.Remove(aRequest);
                }
            }
            // The count is read after the lock is released, so a request added meanwhile by
            // another thread can still see the worker stopped.
            if (PendingTasks.Count == 0)
            {
                StopBackgroundTasks();
            }

        }

        public static void StopBackgroundTasks()
        {
            if (TaskManager.IsBusy)
            {
                TaskManager.CancelAsync();
                // Blocks the caller, polling every 100 ms, until the worker acknowledges the
                // cancellation. The flag is cleared when the worker's completion is handled,
                // which is posted to this thread, so messages are pumped while waiting.
                while (TaskManager.CancellationPending)
                {
                    Thread.Sleep(100);
                    System.Windows.Forms.Application.DoEvents();
                }
            }
        }
        /// <summary>
        /// Creates and wires the worker on first use, then starts it unless it is already running;
        /// a busy worker picks up new requests in its loop.
        /// </summary>
        public static void StartBackgroundTasks()
        {
            // The handlers are attached only here, once, because the worker object is created only
            // once.
            if (TaskManager == null)
            {
                TaskManager = new System.ComponentModel.BackgroundWorker();
                TaskManager.DoWork += new System.ComponentModel.DoWorkEventHandler(taskManager_DoWork);
                TaskManager.WorkerReportsProgress = true;
                TaskManager.WorkerSupportsCancellation = true;
                TaskManager.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(TaskManager_ProgressChanged);
                // A request added while the worker was finishing its loop finds it still busy, so
                // the worker starts again for whatever is left.
                TaskManager.RunWorkerCompleted += delegate { if (PendingTasks.Count > 0) TaskManager.RunWorkerAsync(); };
            }
            if (TaskManager.IsBusy == false)
            {
                TaskManager.RunWorkerAsync();
            }
        }

        /// <summary>
        /// Runs where the worker was started, so the main form's event is raised away from the
        /// worker thread. The percentage is not read.
        /// </summary>
        static void TaskManager_ProgressChanged(object sender, System.ComponentModel.ProgressChangedEventArgs e)
        {
            List<TaskRequest> completedTasks = new List<TaskRequest>();
            // A copy is iterated so the raised events see a fixed list; CompletedTasks is emptied
            // in the same lock, so each finished request is announced once and none is lost.
            lock (CompletedTasks)
            {
                completedTasks.AddRange(CompletedTasks.ToArray());
                CompletedTasks.Clear();
            }

            foreach (TaskRequest task in completedTasks)
            {
                Program.MainForm.RaiseRootDataChanged(new MainForm.RootDataChangedEventArgs(task.Root, task.SampleLocation));
            }
            completedTasks.Clear();
             
        }

        /// <summary>
        /// Processes queued requests one at a time until the queue is empty. Each request, whether
        /// it succeeds or throws, is removed, recorded as completed and announced through
        /// ReportProgress.
        /// </summary>
        private static void taskManager_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            // The count is read without the lock; the locked recheck below covers a queue emptied
            // in between.
            while (PendingTasks.Count > 0)
            {
                TaskRequest request;
                lock (PendingTasks)
                {
                    // RemoveTask may have emptied the queue since the loop's test.
                    if (PendingTasks.Count == 0) break;
                    // The request stays queued while it is processed, so RemoveTask can still find
                    // and remove it.
                    request = PendingTasks[0];
                }
                try
                {
                    // CancellationPending stays set until the worker finishes, so after a cancel
                    // every remaining request throws here. Each is dropped unprocessed but still
                    // reported as completed.
                    if (TaskManager.CancellationPending) throw new Exception("Task cancellation pending");
                    // Exceptions expected for non-existent projects, scans, and missing points.
                    if (AppEnvironment.CurrentProject == null || AppEnvironment.CurrentProject.CurrentScan == null)
                    {
                        throw new Exception("Project was not loaded");
                    }
                    int pointIndex = request.Root.Points.IndexOf(request.OriginalLocation);
                    if (pointIndex == -1) throw new Exception("Root point detection task was for invalid/missing point.");
                    Bitmap sample = GraphicsUtil.getRoundBitmapClip(SourceImage, request.SampleSize, request.SampleLocation);
                    List<Color> knownRootPointAverages = new List<Color>();
                    // When a current root exists with a point count other than one, the first
                    // point of every root in the scan supplies a reference colour. A root with no
                    // points throws here and ends the request.
                    if (Program.MainForm.CurrentRoot != null && Program.MainForm.CurrentRoot.Points.Count != 1)
                    {
                        foreach (Root currentRoot in AppEnvironment.CurrentProject.CurrentScan.Roots)
                        {
                            Root root = currentRoot;
                            knownRootPointAverages.Add(SourceImage.GetPixel((int)root.Points[0].X, (int)root.Points[0].Y));
                        }
                    }
                    else
                    {
                        // When there is no current root, or it has exactly one point, every point
                        // of every other root supplies a reference colour.
                        foreach (Root currentRoot in AppEnvironment.CurrentProject.CurrentScan.Roots)
                        {
                            Root root = currentRoot;
                            if (root != Program.MainForm.CurrentRoot)
                            {
                                foreach (PointF point in root.Points)
                                {
                                    knownRootPointAverages.Add(SourceImage.GetPixel((int)point.X, (int)point.Y));
                                }
                            }
                        }
                    }

                    // Replaces whatever colours the request was created with.
                    request.KnownRootColors = knownRootPointAverages.ToArray();

                    PointF bestLocation = new PointF(request.SampleLocation.X, request.SampleLocation.Y);
                    float diameter = AppEnvironment.SnapPointRange;
                    PointF originalCenter;

                    // Without reference colours the point keeps its location and the diameter
                    // stays at the snap range.
                    if (knownRootPointAverages.Count() > 0)
                    {
                        var snapStats = GraphicsUtil.GetSnapToPointStatistics(sample, request.KnownRootColors);

                        bestLocation = new PointF(request.SampleSize.Width / 2f, request.SampleSize.Height / 2f);
                        // A result of Point.Empty means no match, which leaves the sample centre
                        // as the location. That makes a genuine match at (0,0) indistinguishable
                        // from none.
                        if (snapStats.MostSimilarToRootColorPoint != Point.Empty)
                        {
                            object[] result = GraphicsUtil.findCenterOfRoot(sample, snapStats.MostSimilarToRootColorPoint, request.KnownRootColors, 20d);
                            bestLocation = (PointF)(result[0]);
                            diameter = (float)(result[1]);
                        }

                        PointF center = bestLocation;
                        // Converts the sample-local centre to image coordinates by shifting the
                        // request location by the offset from the sample's middle, plus 0.5 on X.
                        // For a 40x40 sample at (100,200) with centre (25,18), X is
                        // 0.5+100-(20-25)=105.5 and Y is 200-(20-18)=198.
                        originalCenter = new PointF(0.5f + request.SampleLocation.X - ((request.SampleSize.Width / 2f) - center.X), (request.SampleLocation.Y) - ((request.SampleSize.Width / 2f) - center.Y));
                    }
                    else
                    {
                        // No reference colours leaves the point where it was requested.
                        originalCenter = new PointF(request.SampleLocation.X, request.SampleLocation.Y);
                    }

                  
                    // An undo entry is recorded only when the root has more than one point. It
                    // stores the new centre and the location before the move.
                    if (request.Root.Points.Count > 1)
                    {
                        Program.MainForm.AddUndoEntry(new UndoEntry(UndoStackType.MovePoint, new MovePointUndoArgs(request.Root.GUID, originalCenter, request.SampleLocation)));
                    }
                    PointData data = null;
                    // Point data is looked up by the request's original location; a new entry is
                    // appended when none matches.
                    int pointDataIndex = PointData.FindPointDataIndex(request.OriginalLocation, request.Root.PointData);
                    if (pointDataIndex == -1)
                    {
                        data = new PointData();
                        request.Root.PointData.Add(data);
                        pointDataIndex = request.Root.PointData.IndexOf(data);

                    }
                    else
                    {
                        data = request.Root.PointData[pointDataIndex];
                    }
                    // Both confidences are set to 1 for every snapped point.
                    data.BrightnessDistributionConfidence = 1f;
                    data.BrightnessGradientConfidence = 1f;
                    data.Diameter = diameter;
                    data.Location = originalCenter;
                    // SampleLocation is updated so the completion event reports the moved
                    // location.
                    request.SampleLocation = originalCenter;

                    // pointIndex was found before the work began; the point is replaced in place,
                    // so the root keeps its point count and order.
                    request.Root.Points[pointIndex] = originalCenter;
                    request.Root.PointData[pointDataIndex] = data;
                }
                catch (Exception)
                {
                }
                // Removing before recording completion keeps a request from being in both lists at
                // once.
                lock (PendingTasks) PendingTasks.Remove(request);
                lock (CompletedTasks) CompletedTasks.Add(request);
                
                // The value is 100 divided by the number still queued, so 4 left gives 25; it does
                // not measure progress.
                TaskManager.ReportProgress((int)((1f / PendingTasks.Count) * 100f));
            }
        }
    }

    /// <summary>
    /// Result of GetGradientPeakData, with the chosen statistics and the time the analysis took.
    /// </summary>
    public class GradientPeakData
    {
        public double CalculationDuration = 0;
        public GradientPeakStats Stats = null;
        public int BlurRadius = 0;
    }

    /// <summary>
    /// Summary of one analysis: average top, centre and bottom points of the band, its angle and
    /// width, and a confidence value where lower is better.
    /// </summary>
    public class GradientPeakStats
    {
        public int BlurRadius = 0;
        public PointF AvgTop = PointF.Empty;
        public PointF AvgCenter = PointF.Empty;
        public PointF AvgBottom = PointF.Empty;
        public Size SampleSize = Size.Empty;
        public float Angle = 0f;
        public float Diameter = 0f;
        /// <summary>
        /// Combined spread of the peak centre columns and rows; larger values mean the peaks were
        /// more scattered.
        /// </summary>
        public float Confidence = 0f;
        public GradientPeakStats(Size aSampleSize, int aBlurRadius, PointF aAvgTop, PointF aAvgCenter, PointF aAvgBottom, float aAngle, float aDiameter, float aConfidence)
        {
            SampleSize = aSampleSize;
            AvgTop = aAvgTop;
            AvgCenter = aAvgCenter;
            AvgBottom = aAvgBottom;
            Angle = aAngle;
            Diameter = aDiameter;
            Confidence = aConfidence;
            BlurRadius = aBlurRadius;
        }
    }

    /// <summary>
    /// One peak in a pixel row: Start and End bound its run and Center is the centre pixel, all as
    /// column indices.
    /// </summary>
    public class Peak : IEquatable<Peak>, IComparer
    {
        public float Length()
        {
            return End - Start;
        }

        public float Start = 0;
        public float Center = 0;
        public float End = 0;
        public float StandardDeviation = 0;
        public int PeakColorARGB = 0;
        /// <summary>
        /// The image row, which CalcGradientPeakStats sets after findPeaks returns; findPeaks
        /// leaves it 0.
        /// </summary>
        public float Y = 0;
        public bool Dark = false;

        public Peak(bool aDark, float aStart, float aCenter, float aEnd, float aStandardDeviation, int aPeakColorARGB)
        {
            Dark = aDark;
            Start = aStart;
            Center = aCenter;
            End = aEnd;
            StandardDeviation = aStandardDeviation;
            PeakColorARGB = aPeakColorARGB;
        }

        /// <summary>
        /// Compares only the run positions, so two peaks with equal Start, Center and End count as
        /// equal whatever their colour, row or spread.
        /// </summary>
        public bool Equals(Peak other)
        {
            //Check whether the compared object is null. 
            if (Object.ReferenceEquals(other, null)) return false;

            //Check whether the compared object references the same data. 
            if (Object.ReferenceEquals(this, other)) return true;

            //Check whether the peaks' properties are equal. 
            return Start.Equals(other.Start) && End.Equals(other.End) && Center.Equals(other.Center);
        }
        int IComparer.Compare(object a, object b)
        {
            return 0;
        }
        /// <summary>
        /// Depends only on Start, which Equals also compares, so peaks that Equals matches get the
        /// same hash.
        /// </summary>
        public override int GetHashCode()
        {

            //Get hash code for the Start field if it is not NaN. 
            int hashstart = float.IsNaN(Start) ? 0 : Start.GetHashCode();

            //Get hash code for the Start field. 
            int hashProductStart = Start.GetHashCode();

            //Calculate the hash code for the peak. 
            return hashstart ^ hashProductStart;
        }
    }
    /// <summary>
    /// One point-snapping job for the worker, naming the root, the point's location and the size of
    /// the region to sample.
    /// </summary>
    public class TaskRequest
    {
        /// <summary>
        /// Used by the worker to find the point and its point data, and never changed after
        /// construction.
        /// </summary>
        public PointF OriginalLocation = PointF.Empty;
        public PointF SampleLocation = PointF.Empty;
        public Size SampleSize = Size.Empty;
        public GradientPeakData Data = null;
        public Root Root = null;
        /// <summary>
        /// Overwritten by the worker with colours gathered from the current scan before it is used.
        /// </summary>
        public Color[] KnownRootColors = new Color[0];
        public TaskRequest(Root aRoot, PointF aOriginalLocation, Size aSampleSize, Color[] aKnownRootColors)
        {
            Root = aRoot;
            OriginalLocation = aOriginalLocation;
            SampleLocation = aOriginalLocation;
            SampleSize = aSampleSize;
            KnownRootColors = aKnownRootColors;
        }
    }
}
