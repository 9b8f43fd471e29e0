/*
 * Builds the shuffled set of candidate characters shown as hints for an answer. The set mixes the
 * answer's own distinct characters with random characters drawn from a fixed pool.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using QuabeNex; 

public class GameInfo
{
    /// <summary>
    /// Pool from which padding characters are drawn at random.
    /// </summary>
    public static string ObstacleString = "가각간갇갈감갑갓강개객갠갤갬갭갯갱갸거걱건걷걸검겁것겅게겨격견계고곡곤곧골곰곱곳공과곽관괄광괘괙괭괴괵굉교구국군굳굴굼굽굿궁궈권궤귀규귝균귤그극근글금급긋긍긔기긱긴긷길김깁깃깅까깍깐깔깜깝깡깨깽꺄꺠꺼꺽껌께껴꼬꼭꼰꼴꼼꼽꽁꾸꾹꾼꿀꿈끼나낙난낟날남납낫낭내낵낸냄냇냉냐냥너넉넌널넘넙넝네넥넷녀녁년노녹논놀놈놉놋농뇌뇨누눅눈눌눔뉴느늑는늘능늬니닉닌닐님다닥단달담답당대댁댐댓댕더덕덜덤덥덧덩도독돈돋돌돔동돼되두둑둔둥뒤드득든듣들디딕딘딜딤딥딩따딱딸땀땅때땡떠떡또똑똘똥뚜뚱뛰띠라락란랃랄람랍랏랑래랙랜랠램랩랭러럭런럼럽레렉렌려로록론롤롬롭롯롱롹뢔뢰료룡루룩룬룰룸리릭린릴림립링마막만말맘맛망매맥맨맬맵맹머먹먼멀멈멋멍메멕멘멧멩며멱면명모목몬몰몸몹못몽묘무묵문물뭄뮤미믹민믿밀밈밉밍바박반받발밤밥방배백밴뱀뱁뱅버벅번벋벌범법벗벙베벤벼벽변별볍병보복본볻볼봄봇봉부북분불붐붓붕비빅빈빌빔빗빙빠빡빤빵빼뻐뻑뻔뻘뻥뼈뽀뽁뽕뾰뿅뿌뿔뿜뿡삐삑사삭산살삼삽상새색샌샐샘샛생샤샥샹서석선설섬섭섯성세섹센셀셈셋소속손솔솜송솨쇄쇠쇼숏숑수숙순술숨숫숭쉬쉰쉼슈슉슛슝스슥슬슴습슷승시식신실심십싱싸싹싼쌀쌈쌍써썩썬썰썸쑈씨씩씬씽아악안알암압앗앙애액앤앨앰앵야약얀얄양어억언얻얼엄업엇엉에엔엘엠여역연열염엽엿영예옛오옥온올옴옵옷옹와왁완왈왓왕왜왱외왼요욕욘욤용우욱운울움웃웅위윅윈윌유육윤율융으윽은을음응이익인일임입잇잉자작잔잘잠잡잣장재잭잴잼쟁저적전절점접젓정제젝젠젤젬젭젯젱조족존졸좀좁좃종좌좍죄죠주죽준줄중쥐쥬즈즉즐즙증지직진질짐집징짜짠짤짱쩔쪽쫄쭈쭉찌찐찜차착찬찰참찹찻창채책챔처척천철첨첩첫청체첼초촉촌촛총최추축춘출춤충취츄츠측층츼치칙친칠침칩칫칭카칵칸칼캄캅캉캐캔캘캠캡커컥컨컬컴컵켄켈켜켤켬코콕콘콜콩쾌쾡쿄쿠쿡쿤쿨쿰쿵큐크큰클큼키킥킨킬킴킵킹타탁탄탈탐탑탓탕태택탠탤탭탱터턱턴털텀텁텃텅토톡톤톨톰톱톳통퇘퇴투툭툰툴툼퉁튀튕튜튠트특튼틀틈틋티틱틴틸팀팁팅파팍판팔팜팝팟팡패팩팬팸팽퍼퍽펀펄펌펍펑페펜포폭폰폴폼폽폿퐁표푸푹푼풀품풉풋풍퓨프픈피픽핀필핌핍핏핑하학한할함합핫항해핵핸핼햄햅햇행햐향허헉헌헐험헙헛헝헤혀혁현혈혐협형혜호혹혼홀홈홉홍화확환활황홰회획횟횡효후훅훈훌훼휘휴흉흐흑흔흘흠흡흥희흰히힉힌힐힘힙힝";

    public GameInfo()
    { 

    }

    /// <summary>
    /// A longer answer is cut short first, and each of its distinct characters is kept once. For
    /// example, answer "ABA" with length 4 keeps A and B and then adds two random pool characters.
    /// Padding may repeat characters.
    /// </summary>
    public static List<string> GetHintCharacterList(string _answrstring, int _length)
    {
        string checker = _answrstring;
        if(checker.Length > _length)
        {
            checker = checker.Substring(0, _length - 1); 
        }

        List<string> answerList = new List<string>();
        for(int i = 0; i < checker.Length; i++)
        {
            if (!answerList.Contains(checker.Substring(i, 1)))
            {
                answerList.Add(checker.Substring(i, 1));
            }
        }

        // Seeded with the UTC millisecond, so both the padding and the shuffle vary from run to
        // run.
        UnityEngine.Random.InitState(System.DateTime.UtcNow.Millisecond);

        while (answerList.Count < _length)
        {           
            answerList.Add(ObstacleString.Substring(UnityEngine.Random.Range(0, ObstacleString.Length), 1));
        }

        // Shuffles by sorting on one random key per entry.
        answerList = answerList.OrderBy(x => UnityEngine.Random.value).ToList(); 

        return answerList; 
    }
}
