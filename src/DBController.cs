/*
 * Static hub for the game's data and play state. initDB has to run once before any other member is
 * used: it builds the option, quiz, catoonDB, artifact and user tables through DBManager, then
 * adds missing option rows and starting coins. The quiz, catoonDB and artifact tables are filled
 * from text assets, and the user tables are loaded from local files. Grade, exam and combo helpers
 * read quizDB and collectionDB. Changes to the quiz index and the combo are reported through two
 * static events. Coin counts and owned artifacts each keep a hash-based serverCode beside the
 * value, and a row whose code no longer matches reads as 0.
 */
using QuabeNex;
using TaldaRix;
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Linq;

public class DBController 
{
    /// <summary>
    /// Guards initDB, so a second call does nothing and the tables are not rebuilt.
    /// </summary>
    private static bool isInit = false; 
    /// <summary>
    /// Rows come from the "quiz" text asset, in asset order. Row position is the "index" used by
    /// the exam and last-index helpers, and "point" is the quiz's class.
    /// </summary>
    public static DBTable quizDB;
    /// <summary>
    /// 주도 방식의 유저 성공 플레이 데이터베이스
    /// </summary>
    public static DBTable collectionDB;
    /// <summary>
    /// Keyed by artifactNo. Each row holds an owned count plus the serverCode that must match that
    /// count.
    /// </summary>
    public static DBTable userArtifactDB;
    /// <summary>
    /// int값을 주로 사용하는 유저 데이터베이스
    /// </summary>
    public static DBTable userNumberDB;
    /// <summary>
    /// 게임 사운드관련 사용자 설정 데이터베이스
    /// </summary>
    public static DBTable optionDB;
    /// <summary>
    /// 캐릭터 출력 설정 데이터베이스
    /// </summary>
    public static DBTable catoonDB;
    /// <summary>
    /// Catalogue loaded from the "artifact" text asset. Its gachaRate values are the draw weights
    /// used by doGacha.
    /// </summary>
    public static DBTable artifactDB; 

    /// <summary>
    /// Indexed by the level that getGradeLevel returns, so position i here goes with threshold
    /// gradeExps[i].
    /// </summary>
    public static string[] gradeTitle = {"평민아재", "입문아재", "아재이병", "아재일병", "아재상병", "아재병장", "예비군아재", "민방위아재", "하수아재", "중수아재", "고수아재", "초고수아재", "아재학사", "아재석사", "아재박사", "아재포닥", "아재조교수", "아재부교수", "아재교수", "아재분대장", "아재행정관", "아재소대장", "아재중대장", "아재대대장", "아재연대장", "아재여단장", "아재사단장", "아재군단장", "아재참모총장", "아재원수", "아재사원", "아재주임", "아재대리", "아재과장", "아재차장", "아재부장", "아재이사", "아재상무", "아재사장", "아재대표", "아재회장", "아재이장", "아재면장", "아재군수", "아재시장", "아재도지사", "아재특별시장", "아재장관", "아재국k1", "아재총리", "아재대통령", "아재영웅", "아재지존", "아재초인", "아재위인", "아재본좌", "아재갓", "아재클래스", "아재헤라", "아재데스", "아재이돈", "아재우스", "아재토스", "아재라노스", "아재스타", "혜왕아재", "천왕아재", "토성아재", "목성아재", "화성아재", "지구아재", "금성아재", "수성아재", "태양아재", "아재유니버스" };
    /// <summary>
    /// Ascending star thresholds: level i is reached once the total is at least gradeExps[i]. For
    /// example, 25 stars passes 20 but not 30, so the level is 2.
    /// </summary>
    public static int[] gradeExps = { 0, 10, 20, 30, 40, 50, 60, 70, 80, 100, 120, 140, 160, 180, 200, 220, 240, 260, 280, 300, 320, 340, 360, 380, 400, 420, 440, 460, 480, 500, 520, 540, 560, 580, 600, 620, 640, 660, 680, 700, 710, 730, 750, 770, 790, 810, 830, 850, 870, 890, 910, 950, 1000, 1050, 1100, 1150, 1200, 1300, 1400, 1500, 1600, 1700, 1800, 1900, 2000, 2100, 2200, 2300, 2400, 2500, 2600, 2700, 2800, 2900, 3000 };

    //시험보기 모드에서 성공했을때 나오는 멘트
    public static string[] ExamSuccessMent = { "천잰데?", "퍼펙트!", "놀라워!!", "이걸 맞추다니!", "헐.. 정답!", "대..대단해!!", "머..멋져♥", "자..잘하는군..", "제법이야!" };

    public static string[] ExamStartMent = { "기출문제를 풀어보고 도전하세요오!", "순발력이 중요해요오!", "시험은 매우매우 어려워요오!", "빠른 두뇌회전이 필요해요오!", "화이팅 해봐요오!", "획득하지 못한 별을 획득할 수 있어요오!", "기대되는군요오!", "수다를 멈출 수 없군요오! 호호!", "아이템을 적절히 사용하세요오!", "친구와 내기해보는건 어때요오? 점심빵 콜?", "고득점의 비밀은.. 기출문제에서 높은 Class달성!", "기출 문제에서 풀었던 문제만 나와요오!" };

    public static string[] StudySuccessMent = { "자네같은 친구는 처음이야", "내가 예상한 성장속도를 뛰어 넘었군.", "내가 젊을 때도 자네와 같이 명석했었지..!","나라가 어지럽네! 지금이야 말로 아재월드를 세워야 할 때!", "이 고양이에겐 슬픈 비밀이 있네만.. 그 이야긴 다음에..", "여기서 높은 클래스를 달성하면 시험보기에서 높은 점수의 문제들이 나온다네!", "부모님께도 문제를 내보도록! 웃음꽃이 만발한다네~!", "억지가 섞인 문제들은 계속해서 걸러내고 있다네! 고퀄리티를 지향하네!", "마음에 드는 문제는 공유버튼을 눌러 공유하시게!","게임개발팀 하늘숲을 주목하게 크게 될 사람들일세.. 페북친추를 추천하네.", "아직도 주변인들에게 이 게임을 보여주지 않았는가?!", "여기는 (주)아재상사 그대가 선봉이라네.", "광고가 불편했다면 미안하네.. 업데이트로 보답하겠네..", "주변에 이 문제를 전파하게! 그것이 아재월드로 가는길!", "온 세상을 아재월드로 만드는게 나의 꿈! 동참하지 않겠는가?", "자네에게서 아재력상승의 기운이 느껴지는군.", "문제가 마음에 들었다면 콜렉션에서 하트버튼을 누르시게.", "풀었던 문제들은 콜렉션에 차곡차곡 저장되고 있다네.", "시험보기에 있는 박교수를 조심해. 투머치토커야.", "자네에게 모두 전수해주기로 했네.. 나의 모든 개그를..!!", "미처 획득하지 못한 별은 시험보기에서 획득 할 수 있지.", "멘사가입도 고려해 볼만해..", "좋은 두뇌회전이군!", "대단하군! 역시! 내 예상대로야!"};
    
    public static GameMode CurrentGameMode = GameMode.normal;
    public static float StudyTime = -1;

    /// <summary>
    /// Filled by BuildBonusUpExamQuiz with quiz "no" values, not row indices, for each quiz that
    /// gained a star.
    /// </summary>
    public static List<int> BonusUpQuizList = new List<int>();
    public static int BonusUpStar = 0;

    /// <summary>
    /// Row index into quizDB, not the quiz "no". Change it through SetCurrentQuizIndex so that
    /// listeners are notified.
    /// </summary>
    public static int CurrentQuizIndex = 0;
    /// <summary>
    /// Change it through SetCurrentCombo or AddCurrentCombo so the combo event fires.
    /// </summary>
    public static int CurrentCombo = 0; 
    public static int ButtonHintCounter = 0;
    public static bool IsPlayedAutoHint = false;
    public static bool IsPlayedLastChance = false; 

    /// <summary>
    /// Shuffled quizDB row indices for one exam. CurrentExamQuizOrder is the position within this
    /// list.
    /// </summary>
    public static List<int> ExamQuizList = new List<int>();
    public static int CurrentExamQuizOrder = 0; 

    //점수등에 도핑방지 인코딩
    private const int SCORE_ENC_CODE = 39453;
    /// <summary>
    /// 버그가 아닙니다. 기능입니다!!!
    /// </summary>
    private static int currentExamPoint = SCORE_ENC_CODE;
    /// <summary>
    /// The backing field stores the score XORed with SCORE_ENC_CODE, and XOR undoes itself. Setting
    /// 100 stores 100 ^ 39453, and reading XORs it back to 100. The field starts equal to the
    /// constant, so the score reads 0 before any set.
    /// </summary>
    public static int CurrentExamPoint  
    {
        get
        {
            return currentExamPoint ^ SCORE_ENC_CODE;
        }
        set
        {
            currentExamPoint = value ^ SCORE_ENC_CODE;
        }
    }

    public static int CurrentExamAddTime = 0; 

    /// <summary>
    /// Raised with the new value each time the index or combo is set through its setter.
    /// </summary>
    public static event Action<int> OnChangedCurrentQuizIndexAction;
    public static event Action<int> OnChangedCurrentComboAction; 

    /// <summary>
    /// Each table gets its key and fields declared before rows are loaded into it. User tables are
    /// marked for local save and encryption before loadByFile reads their stored rows.
    /// </summary>
    public static void initDB()
    {
        if(!isInit)
        {
            // Registered before any table is created. The same ID is also mixed into every
            // serverCode hash.
            DBManager.setCheckKey(getUserID());

            // One row per option, keyed by "name", with a single "value" field that holds a bool,
            // int or string depending on the option.
            optionDB = DBManager.createTable("optionDB");
            optionDB.createKeyField("name", EncryptType.NONE, new JSONValue());
            optionDB.createField("value", EncryptType.NONE, new JSONValue(0));            
            optionDB.setLocalSave(true);
            optionDB.loadByFile();

            // Rebuilt from the text asset on each start and never marked for local save.
            quizDB = DBManager.createTable("quizDB");
            quizDB.createKeyField("no", EncryptType.NONE, new JSONValue());
            quizDB.createField("quiz", EncryptType.NONE, new JSONValue());
            quizDB.createField("answer", EncryptType.NONE, new JSONValue());
            quizDB.createField("referenceLetter", EncryptType.NONE, new JSONValue());            
            quizDB.createField("explanation", EncryptType.NONE, new JSONValue());
            quizDB.createField("point", EncryptType.NONE, new JSONValue());
            quizDB.createField("writer", EncryptType.NONE, new JSONValue(string.Empty, false));

            quizDB.setByJsonList(JSONValue.Parse(LoadTextFile("quiz")));

            catoonDB = DBManager.createTable("catoonDB");
            catoonDB.createKeyField("no", EncryptType.NONE, new JSONValue());
            catoonDB.createField("name", EncryptType.NONE, new JSONValue());
            catoonDB.createField("openStage", EncryptType.NONE, new JSONValue(0));
            catoonDB.setByJsonList(JSONValue.Parse(LoadTextFile("catoon")));

            artifactDB = DBManager.createTable("artifactDB"); 
            artifactDB.createKeyField("no", EncryptType.NONE, new JSONValue());
            artifactDB.createField("name", EncryptType.NONE, new JSONValue(string.Empty, false));
            artifactDB.createField("type", EncryptType.NONE, new JSONValue());
            artifactDB.createField("class", EncryptType.NONE, new JSONValue(string.Empty, false));
            artifactDB.createField("discription", EncryptType.NONE, new JSONValue(string.Empty, false));
            artifactDB.createField("image", EncryptType.NONE, new JSONValue(string.Empty, false));
            artifactDB.createField("gachaRate", EncryptType.NONE, new JSONValue(0));
            artifactDB.setByJsonList(JSONValue.Parse(LoadTextFile("artifact")));

            userArtifactDB = DBManager.createTable("userArtifactDB");
            userArtifactDB.createKeyField("artifactNo", EncryptType.NONE, new JSONValue());
            userArtifactDB.createField("count", EncryptType.NONE, new JSONValue(0));
            userArtifactDB.createField("serverCode", EncryptType.NONE, new JSONValue(0));
            userArtifactDB.setLocalSave(true);
            userArtifactDB.setEncrypted(true);
            userArtifactDB.loadByFile();

            // Runs right after the artifact rows load, so any row whose serverCode no longer
            // matches is zeroed before anything reads it.
            checkUserArtifact();

            userNumberDB = DBManager.createTable("numberDB");
            userNumberDB.createKeyField("key", EncryptType.NONE, new JSONValue(string.Empty, false));
            userNumberDB.createField("value", EncryptType.NONE, new JSONValue(0));
            userNumberDB.createField("serverCode", EncryptType.NONE, new JSONValue(string.Empty, false));
            userNumberDB.setLocalSave(true);
            userNumberDB.setEncrypted(true);
            userNumberDB.loadByFile();

            collectionDB = DBManager.createTable("collectionDB");
            collectionDB.createKeyField("quizNo", EncryptType.NONE, new JSONValue());
            collectionDB.createField("grade", EncryptType.NONE, new JSONValue(0));
            collectionDB.createField("isFavorite", EncryptType.NONE, new JSONValue(false));
            collectionDB.setLocalSave(true);
            collectionDB.setEncrypted(true);
            collectionDB.loadByFile();

            bool isSaveOption = false;

            // The call comes before the OR so every option is checked. With isSaveOption on the
            // left, short-circuiting would skip the remaining adds once one returned true.
            isSaveOption = addNewRowToOptionDB("sound_bg", true) || isSaveOption;
            isSaveOption = addNewRowToOptionDB("sound_fx", true) || isSaveOption;
            isSaveOption = addNewRowToOptionDB("review", string.Empty) || isSaveOption;
            isSaveOption = addNewRowToOptionDB("alarm", string.Empty) || isSaveOption;
            isSaveOption = addNewRowToOptionDB("fanpage", string.Empty) || isSaveOption;
            isSaveOption = addNewRowToOptionDB("combo", 0) || isSaveOption;
            isSaveOption = addNewRowToOptionDB("examMaxScore", 0) || isSaveOption;
            isSaveOption = addNewRowToOptionDB("examItemCount", 0) || isSaveOption;
            isSaveOption = addNewRowToOptionDB("opening", false) || isSaveOption;
            // Writes the option file only when at least one default row was added.
            if (isSaveOption)
            {
                optionDB.saveToFile(); 
            }

            // Must follow the collectionDB, userNumberDB and userArtifactDB loads, because it
            // reads all three and the grade level.
            migrationCoin(); 

            isInit = true ; 
        }
    }

    /// <summary>
    /// Loads from a Resources folder. If the asset is missing, Resources.Load returns null and
    /// reading .text throws.
    /// </summary>
    public static string LoadTextFile(string fileName)
    {
        TextAsset file = Resources.Load<TextAsset>(fileName);
        return file.text;
    }
    
    /// <summary>
    /// Sums the "grade" star count over every collection row. An empty collection gives 0.
    /// </summary>
    public static int getTotalStar()
    {
        int totalStar = 0 ;
        for(int i = 0 ; i < collectionDB.getSize(); i++)
        {
            totalStar += collectionDB[i]["grade"].AsInt;
        }
        return totalStar;
    }

    /// <summary>
    /// A negative total has no level and gives an empty string.
    /// </summary>
    public static string getGradeName(int tStar)
    {
        int Level = getGradeLevel(tStar);
        if(Level < 0)
        {
            return string.Empty;
        }
        return getGradeNameByLevel(Level); 
    }

    /// <summary>
    /// Scans from the highest threshold down and returns the first one not above tStar. Because
    /// gradeExps[0] is 0, any total of 0 or more gets a level, and only negative totals return -1.
    /// </summary>
    public static int getGradeLevel(int tStar)
    {
        for(int i = gradeExps.Length - 1 ; i >= 0 ; i --)
        {
            if(gradeExps[i] <= tStar)
            {
                return i; 
            }
        }
        return -1; 
    }

    /// <summary>
    /// Levels above the last title are clamped to it. No lower clamp exists, so callers must not
    /// pass -1, which getGradeName screens out.
    /// </summary>
    public static string getGradeNameByLevel(int tLevel)
    {
        if(tLevel > gradeTitle.Length - 1)
        {
            tLevel = gradeTitle.Length - 1; 
        }
        return gradeTitle[tLevel];
    }

    public static string getCurrentGradeName()
    {
        return getGradeName(getTotalStar());
    }

    public static int getCurrentGradeLevel()
    {
        return getGradeLevel(getTotalStar());
    }

    public static float remainPersenterForCurrentLevelUp()
    {
        return remainPersentForLevelUp(getTotalStar()); 
    }

    /// <summary>
    /// Returns the fraction of the way from the highest threshold below tStar to the next one up,
    /// e.g. 15 stars between 10 and 20 gives 0.5. A total that sits exactly on a threshold is
    /// measured from the threshold below it, so 20 gives 1, not 0. Returns 0 when tStar is 0 or
    /// less. Above the top threshold there is no next level and it returns 1, a full bar.
    /// </summary>
    public static float remainPersentForLevelUp(int tStar)
    {
        float currentScore = 0;
        float levelScore = 0;
        // Walking down, levelScore holds threshold i and currentScore holds the threshold one
        // above, carried over from the previous step.
        for (int i = gradeExps.Length - 1; i >= 0; i--)
        {
            currentScore = levelScore;
            levelScore = gradeExps[i];

            if (gradeExps[i] < tStar)
            {
                // Computes 1 − (next − tStar)/(next − this). At the top threshold there is no next
                // level, so 1 is returned directly.
                return i == gradeExps.Length - 1 ? 1 : 1- (float)(currentScore - tStar)/(currentScore - levelScore);
            }
        }
        // Reached only when no threshold is below tStar, which means tStar is 0 or less.
        return 0; 
    }

    /// <summary>
    /// The block of quizDB rows that share one class, given by their "point" value, plus the row
    /// the exam is based on.
    /// </summary>
    public struct ExamClassInfo
    {
        public int MinIndex;
        public int MaxIndex;
        public int CurrentClass; 
        public int CurrentIndex;
    }

    /// <summary>
    /// The row is one past the last solved quiz, plus _indexOffset, clamped to the table. Scanning
    /// down from the end, MaxIndex is the last row with that class, and MinIndex is one past the
    /// highest row with a lower class. For example, points [1,1,2,2,3] with current row 2 give
    /// class 2, MaxIndex 3 and MinIndex 2.
    /// </summary>
    public static ExamClassInfo GetCurrentExamClassInfo(int _indexOffset)
    {
        int currentIndex = Math.Max(GetLastQuizIndex() + _indexOffset, 0); 
        if (currentIndex >= quizDB.getSize())
        {
            currentIndex = quizDB.getSize() - 1 ;    
        }
        int currentClass = quizDB[currentIndex]["point"].AsInt; //시험보기 학습자 클래스
        // A 0 here also means "not found yet", so row 0 can never be reported as a bound.
        int maxIndex = 0; //시험보기 문제 0: 배제 
        int minIndex = 0; //시험보기 문제 0: 배제

        for(int i = quizDB.getSize() - 1 ; i >= 0 ; i--)
        {
            if(quizDB[i]["point"].AsInt == currentClass && maxIndex == 0)
            {
                maxIndex = i; 
            }
            if(quizDB[i]["point"].AsInt < currentClass && minIndex == 0)
            {
                minIndex = i + 1; 
                break;
            }
        }

        return new ExamClassInfo() { MinIndex = minIndex, MaxIndex = maxIndex, CurrentIndex = currentIndex, CurrentClass = currentClass };
    }

    /// <summary>
    /// For example, 3 gives "Class3 : 3" followed by the Korean suffix.
    /// </summary>
    public static string GetClassName(int _class)
    {
        return "Class" + _class.ToString() + " : " + _class.ToString() + "점 문제 모음";
    }

    /// <summary>
    /// Goes through the exam quizzes already passed, meaning positions before CurrentExamQuizOrder.
    /// Each one below 3 stars gains one star, capped at 3, so a grade of 2 becomes 3 and is
    /// counted.
    /// </summary>
    public static void BuildBonusUpExamQuiz()
    {
        BonusUpStar = 0;
        BonusUpQuizList.Clear();
      
        for (int i = 0; i < CurrentExamQuizOrder; i ++)
        {
            DBRow quiz = quizDB[ExamQuizList[i]];
            // collectionDB is keyed by the quiz "no" as a string, not by row index.
            int lastStar = collectionDB[quiz["no"].AsInt.ToString()]["grade"].AsInt; 
            if (lastStar < 3)
            {
                BonusUpQuizList.Add(quiz["no"].AsInt); 
                collectionDB[quiz["no"].AsInt.ToString()]["grade"].AsInt = Math.Min(3, lastStar + 1);
                BonusUpStar++; 
            }
        }

        // The collection file is written only when some grade changed.
        if(BonusUpStar > 0)
        {
            collectionDB.saveToFile(); 
        }
    }

    public static DBRow GetCurrentQuizInfo()
    {
        return quizDB[CurrentQuizIndex]; 
    }

    public static void SetCurrentCombo(int _combo)
    {
        CurrentCombo = _combo;
        if (OnChangedCurrentComboAction != null)
            OnChangedCurrentComboAction(CurrentCombo);
    }

    /// <summary>
    /// Raises the combo event, then stores the combo as the best in the "combo" option whenever it
    /// beats the saved value, and saves the option file.
    /// </summary>
    public static void AddCurrentCombo()
    {
        CurrentCombo ++;
        SetCurrentCombo(CurrentCombo);

        if (CurrentCombo > optionDB["combo"]["value"].AsInt)
        {
            optionDB["combo"]["value"].AsInt = CurrentCombo;
            optionDB.saveToFile(); 
        }
    }

    public static void ClearCurrentCombo()
    {
        SetCurrentCombo(0);
    }

    public static void SetCurrentQuizIndex(int _quizIndex)
    {
        CurrentQuizIndex = _quizIndex; 
        if (OnChangedCurrentQuizIndexAction != null)
            OnChangedCurrentQuizIndexAction(CurrentQuizIndex);
    }

    /// <summary>
    /// Sets the event to null, dropping every subscriber at once, not just one handler.
    /// </summary>
    public static void ClearChangedCurrentQuizAction()
    {
        OnChangedCurrentQuizIndexAction = null; 
    }

    public static void ClearChangedCurrentComboAction()
    {
        OnChangedCurrentComboAction = null; 
    }

    public static void SetCurrentQuizIndexToLastIndex()
    {
        SetCurrentQuizIndex(GetLastQuizIndex()); 
    }

    /// <summary>
    /// Scans from the end for the highest row whose quiz "no" is in collectionDB and returns one
    /// past it, which is the next unsolved row. If rows 0 to 4 are solved, it returns 5. If nothing
    /// is solved, it returns 0. The result can equal the table size.
    /// </summary>
    public static int GetLastQuizIndex()
    {
        int lastQuizIndex = 0; 
        for (int i = quizDB.getSize() - 1; i >= 0; i--)
        {
            //현재 뷰어모드에서는 시작시 문제 수정에 따른 콜랙션 초기화를 진행하지 않기땜에 마지막 문제 인덱스를 연결하기땜에 
            //의도하지 않은 로드를 할수 잇으므로 0으로 기본 초기화 해주는 코드 
            //이후 콜랙션 초기화를 자동 진행긴함.. 게임개발 과정에서 변경된 문제의 갱신이 애매모호했으나 테스터는 바로 반영되는 시기를 원했으므로 이런식의 꼼수로 진행
            int quizNo = quizDB[i]["no"].AsInt; 
            DBRow solvedQuiz = collectionDB.getRow("quizNo", quizNo.ToString()); 

            // getRow signals absence with the shared null-row sentinel, so the check compares
            // against that sentinel.
            if (solvedQuiz != DBRow.getNullRow())
            {
                lastQuizIndex = i + 1; 
                break;
            }
        }
        return lastQuizIndex; 
    }

    public static void SetCurrentQuizIndexToNextIndex()
    {
        SetCurrentQuizIndex(CurrentQuizIndex + 1);
    }

    /// <summary>
    /// The exam covers rows 0 up to the last solved index. It needs at least one solved quiz,
    /// because with an empty list ExamQuizList[0] throws.
    /// </summary>
    public static void SetExamQuizList()
    {
        ExamQuizList.Clear(); 
        CurrentExamQuizOrder = 0;
        int lastQuizIndex = GetLastQuizIndex(); 

        for (int  i= 0; i < lastQuizIndex; i++)
        {
            ExamQuizList.Add(i); 
        }

        // The seed is the current UTC millisecond, from 0 to 999, so the order changes between
        // runs.
        UnityEngine.Random.InitState(System.DateTime.UtcNow.Millisecond);

        // Shuffled by a random key per quiz.
        ExamQuizList = ExamQuizList.OrderBy(x => UnityEngine.Random.value).ToList();

        SetCurrentQuizIndex(ExamQuizList[0]);
    }

    /// <summary>
    /// Advances without a bounds check. Callers should test IsLastExamQuiz first, since stepping
    /// past the end throws.
    /// </summary>
    public static void SetNextExamQuiz()
    {
        CurrentExamQuizOrder++;
        SetCurrentQuizIndex(ExamQuizList[CurrentExamQuizOrder]); 
    }

    /// <summary>
    /// True at or past the last position, and also for an empty list, where Count − 1 is −1.
    /// </summary>
    public static bool IsLastExamQuiz()
    {
        if (CurrentExamQuizOrder >= ExamQuizList.Count - 1)
        {
            return true; 
        }
        return false; 
    }

    #region Option_DB_Functions
    /// <summary>
    /// Each overload adds a row only when the name key is missing, so saved values are never
    /// overwritten. The overloads return true so that initDB knows to save.
    /// </summary>
    private static bool addNewRowToOptionDB(string _fieldName, string _stringValue)
    {
        if (optionDB.getRowIndexByKey(_fieldName) < 0)
        {
            DBRow newRow = optionDB.addRow(null);
            newRow["name"].AsString = _fieldName;
            newRow["value"].AsString = _stringValue;
            return true;
        }
        return false; 
    }

    private static bool addNewRowToOptionDB(string _fieldName, int _intValue)
    {
        if (optionDB.getRowIndexByKey(_fieldName) < 0)
        {
            DBRow newRow = optionDB.addRow(null);
            newRow["name"].AsString = _fieldName;
            newRow["value"].AsInt = _intValue;
            return true;
        }
        return false; 
    }

    private static bool addNewRowToOptionDB(string _fieldName, bool _boolValue)
    {
        if (optionDB.getRowIndexByKey(_fieldName) < 0)
        {
            DBRow newRow = optionDB.addRow(null);
            newRow["name"].AsString = _fieldName;
            newRow["value"].AsBool = _boolValue;
            return true;
        }
        return false; 
    }
    
    #endregion
    #region User_Artifact_Functions

    /// <summary>
    /// 로컬세이브 DB에 초기화를 위한 코드
    /// </summary>
    private static void checkUserArtifact()
    {
        bool isNeedSave = false; 
        for (int i = 0; i < userArtifactDB.getSize(); i++)
        {
            DBRow artifactRow = userArtifactDB[i]; 
            // A row whose stored serverCode no longer matches its artifact number and count is
            // reset to count 0 with a fresh code.
            if (getUserArtifactServerCode(artifactRow["artifactNo"].AsInt, artifactRow["count"].AsInt) != artifactRow["serverCode"].AsInt)
            {
                setUserArtifact(artifactRow, 0); 
                isNeedSave = true; 
            }
        }

        if (isNeedSave)
        {
            userArtifactDB.saveToFile(); 
        }
    }

    /// <summary>
    /// 유물을 얻었을때 처리하는 코드
    /// </summary>
    public static void addUserArtifact(int _no)
    {
        // A new artifact starts at count 1. An existing valid row gains 1. A row with a mismatched
        // code drops to 0 instead. The table is saved in every case.
        if (userArtifactDB.getRowIndexByKey(_no.ToString()) < 0)
        {
            JSONValue addJson = new JSONValue(JSONValueType.Dict);
            addJson.Add("artifactNo", new JSONValue(_no));
            addJson.Add("count", new JSONValue(1));
            addJson.Add("serverCode", new JSONValue(getUserArtifactServerCode(_no, 1)));

            userArtifactDB.addRow(addJson);
        }
        else
        {
            DBRow artifactRow = userArtifactDB[_no.ToString()]; 
            if (isNormalUserArtifact(artifactRow))
            {
                setUserArtifact(artifactRow, artifactRow["count"].AsInt + 1); 
            }
            else
            {
                setUserArtifact(artifactRow, 0); 
            }
        }
        userArtifactDB.saveToFile(); 
    }

    /// <summary>
    /// 보유한 유물의 갯수를 반환하고 문제있음을 판단함
    /// </summary>
    public static int getUserArtifactCount(int _no)
    {
        // Returns 0 both when the artifact is absent and when its serverCode does not match.
        if (userArtifactDB.getRowIndexByKey(_no.ToString()) < 0)
        {
            return 0; 
        }
        DBRow artifactRow = userArtifactDB[_no.ToString()];
        if (isNormalUserArtifact(artifactRow))
        {
            return artifactRow["count"].AsInt; 
        }
        else
        {
            return 0; 
        }
    }

    /// <summary>
    /// A row is valid when its stored code equals the hash recomputed from its own artifactNo and
    /// count.
    /// </summary>
    private static bool isNormalUserArtifact(DBRow _row)
    {
        return (_row["serverCode"].AsInt == getUserArtifactServerCode(_row["artifactNo"].AsInt, _row["count"].AsInt));
    }

    /// <summary>
    /// 서버코드 문제될때 초기화 코드
    /// </summary>
    private static void setUserArtifact(DBRow _row, int _count)
    {
        // The count is written first, so the code is hashed from the new count. The table is not
        // saved here; callers save it.
        _row["count"].AsInt = _count;
        _row["serverCode"].AsInt = getUserArtifactServerCode(_row["artifactNo"].AsInt, _row["count"].AsInt);
    }

    /// <summary>
    /// Hashes "at" + no × (count + 2) + "fact" + user ID. For artifact 7 with count 1, the text is
    /// "at21fact" followed by the ID.
    /// </summary>
    private static int getUserArtifactServerCode(int _no, int _count)
    {
        int number = _no;
        int count = _count;
        string id = getUserID();

        return ("at" + (number * (count + 2)).ToString() + "fact" + id).GetHashCode();
    }

    /// <summary>
    /// 가챠
    /// </summary>
    public static int doGacha()
    {
        // A draw costs 100 coins. With fewer, it returns 0 without drawing.
        if(getUserNumber("coin") < 100 )
        {
            return 0; 
        }
        // Weighted draw over gachaRate: point p in [0, total) selects the first item whose running
        // sum is greater than p. For example, rates 5 and 5 give sums 5 and 10, and p from 0 to 4
        // picks the first item. If the table is empty or every rate is 0, the fallback number from
        // 1 to 89 is used.
        int rateMax = 0; 
        for (int i  =0; i < artifactDB.getSize(); i++)
        {
            rateMax += artifactDB[i]["gachaRate"].AsInt; 
        }

        // The integer Random.Range excludes its maximum, so the point lies from 0 to rateMax − 1.
        int gachaPoint= UnityEngine.Random.Range(0, rateMax); 
        int bingoNo = 0; 

        rateMax = 0; 
        for (int i = 0; i < artifactDB.getSize(); i++)
        {
            rateMax += artifactDB[i]["gachaRate"].AsInt;
            if (rateMax > gachaPoint)
            {
                bingoNo = artifactDB[i]["no"].AsInt;
                break;
            }
        }
        if (bingoNo == 0)
        {
            bingoNo = UnityEngine.Random.Range(1, 90); 
        }
        // The artifact is granted first, then 100 coins are taken through addUserNumber, which
        // saves the number table.
        addUserArtifact(bingoNo); 
        addUserNumber("coin", -100); 

        return bingoNo; 
    }
    #endregion
    #region User_Nubmer_Functions

    /// <summary>
    /// Used by DBManager.setCheckKey and inside every serverCode. A different ID would make every
    /// stored code mismatch, so all coins and artifacts would read 0.
    /// </summary>
    public static string getUserID()
    {
        return "1234"; 
    }

    /// <summary>
    /// When there are neither number rows nor artifact rows, it grants coins equal to level × 100,
    /// so level 5 gives 500. Otherwise, if the collection is empty but a coin row exists, coins are
    /// reset to 0.
    /// </summary>
    public static void migrationCoin()
    {
        if(userNumberDB.getSize() == 0 && userArtifactDB.getSize() == 0)
        {
            addUserNumber("coin", (getCurrentGradeLevel() * 100));
        }else if(collectionDB.getSize() == 0 && userNumberDB.getRowIndexByKey("coin") >= 0)
        {
            setUserNumber(userNumberDB["coin"], 0);
        }
    }

    /// <summary>
    /// Returns 0 for a missing key or for a value whose serverCode does not match.
    /// </summary>
    public static int getUserNumber(string _key)
    {
        if (userNumberDB.getRowIndexByKey(_key) < 0)
        {
            return 0;
        }
        if (getUserNumberServerCode(_key, userNumberDB[_key]["value"].AsInt) == userNumberDB[_key]["serverCode"].AsInt)
        {
            return userNumberDB[_key]["value"].AsInt;
        }
        else
        {
            return 0;
        }
    }

    /// <summary>
    /// Adds a delta, which may be negative, as doGacha does with −100. A new key starts at the
    /// delta itself. A row with a mismatched code is reset to 0 rather than adjusted. The table is
    /// saved afterwards.
    /// </summary>
    public static void addUserNumber(string _key, int _count)
    {
        if (userNumberDB.getRowIndexByKey(_key) < 0)
        {
            JSONValue addJson = new JSONValue(JSONValueType.Dict);
            addJson.Add("key", new JSONValue(_key, false));
            addJson.Add("value", new JSONValue(_count));
            addJson.Add("serverCode", new JSONValue(getUserNumberServerCode(_key, _count)));

            userNumberDB.addRow(addJson);
        }
        else
        {
            DBRow numberRow = userNumberDB[_key];
            if (isNormalNumber(numberRow))
            {
                setUserNumber(numberRow, numberRow["value"].AsInt + _count);
            }
            else
            {
                setUserNumber(numberRow, 0);
            }
        }
        userNumberDB.saveToFile();
    }

    /// <summary>
    /// Like addUserNumber, but stores _count as the absolute value. It differs only in case from
    /// the private row-level setUserNumber.
    /// </summary>
    public static void SetUserNumber(string _key, int _count)
    {
        if (userNumberDB.getRowIndexByKey(_key) < 0)
        {
            JSONValue addJson = new JSONValue(JSONValueType.Dict);
            addJson.Add("key", new JSONValue(_key, false));
            addJson.Add("value", new JSONValue(_count));
            addJson.Add("serverCode", new JSONValue(getUserNumberServerCode(_key, _count)));

            userNumberDB.addRow(addJson);
        }
        else
        {
            DBRow numberRow = userNumberDB[_key];
            if (isNormalNumber(numberRow))
            {
                setUserNumber(numberRow, _count);
            }
            else
            {
                setUserNumber(numberRow, 0);
            }
        }
        userNumberDB.saveToFile();
    }

    /// <summary>
    /// Hashes "nu" + key + "ber" + value + user ID. For example, "coin" at 300 gives "nucoinber300"
    /// followed by the ID.
    /// </summary>
    private static int getUserNumberServerCode(string _key, int _count)
    {
        string key = _key;
        int count = _count;
        string id = getUserID();

        return ("nu" + key + "ber" + count.ToString() + id).GetHashCode();
    }

    private static bool isNormalNumber(DBRow _row)
    {
        return (_row["serverCode"].AsInt == getUserNumberServerCode(_row["key"].AsString, _row["value"].AsInt));
    }

    /// <summary>
    /// Recomputes the code from the new value and raises the row's update notify, but does not
    /// write the file.
    /// </summary>
    private static void setUserNumber(DBRow _row, int _count)
    {
        _row["value"].AsInt = _count;
        _row["serverCode"].AsInt = getUserNumberServerCode(_row["key"].AsString, _row["value"].AsInt);
        _row.callUpdateNotify(); 
    }
    #endregion

    /// <summary>
    /// True only when the stored "alarm" option is exactly "yes". The default empty string reads
    /// false.
    /// </summary>
    public static bool isOpenedCatoonAlarm()
    {
        return optionDB["alarm"]["value"].AsString == "yes";
    }

    /// <summary>
    /// True once the "review" option holds either "yes" or "no". The default empty string counts as
    /// unanswered.
    /// </summary>
    public static bool isOpenedCatoonReview()
    {
        return optionDB["review"]["value"].AsString == "yes" || optionDB["review"]["value"].AsString == "no";
    }
}
